/*
 * Player data classes: DPlayer bundles level, currencies, VIP state, soldier amounts and lists of
 * characters and items; characters, items and level states carry string IDs. Several result
 * classes have no members.
 */
using System;
using System.Collections.Generic;

namespace ZGC.Data.Main
{
    public class DPlayer
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public int Level { get; set; }
        public int ArenaHonor { get; set; }
        public int ChallengeLevel { get; set; }
        public string ChallengeState { get; set; }
        public string ChallengeSubLevel { get; set; }
        public int CharacterMaxQty { get; set; }
        public int CopperCoin { get; set; }
        public int GoldCoin { get; set; }
        public bool IsVIP { get; set; }
        public DateTime VIPEndDate { get; set; }
        /// <summary>
        /// AmountHelper.Receive copies these three amounts and stamps the time they arrived.
        /// </summary>
        public int MaxSoldierAmount { get; set; }
        public int MinuteSoldierAmount { get; set; }
        public int SoldierAmount { get; set; }
        public int Gifts { get; set; }
        /// <summary>
        /// The lists start empty, so a payload that omits them deserializes to empty lists rather
        /// than null.
        /// </summary>
        public List<DPlayerCharacter> CharacterList { get; set; } = new List<DPlayerCharacter>();
        public List<DPlayerItem> CardList { get; set; } = new List<DPlayerItem>();
        public List<DPlayerItem> EquimList { get; set; } = new List<DPlayerItem>();
        public List<DPlayerItem> ItemList { get; set; } = new List<DPlayerItem>();
    }

    /// <summary>
    /// GameDataHelper replaces a character in a list by matching this ID, appending one whose ID is
    /// new.
    /// </summary>
    public class DPlayerCharacter
    {
        public string ID { get; set; }
    }

    public class DPlayerItem
    {
        /// <summary>
        /// Item lists are merged by this ID: a changed item replaces the entry with the same ID, or
        /// is appended.
        /// </summary>
        public string ID { get; set; }
        public string Nr { get; set; }
        public int Qty { get; set; }
    }

    public class DPlayerLevelState
    {
        public string ID { get; set; }
    }

    public class DLevelUp { }

    public class DPlayerActivity { }

    public class DMissionCompleteResult
    {
        public bool IsSuccess { get; set; }
    }

    public class DGiftResult { }

    public class DCharacterLevelUpData { }
}
