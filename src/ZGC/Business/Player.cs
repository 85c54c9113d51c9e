using System;
using System.Collections.Generic;
using ZGC.Data.Main;

namespace ZGC.Business.Player
{
    public static class GameDataHelper
    {
        public static void ReplaceDPlayerCharacterList(List<DPlayerCharacter> list, List<DPlayerCharacter> changed)
        {
            Replace(list, changed, c => c.ID);
        }

        public static void ReplaceDPlayerItemList(List<DPlayerItem> list, List<DPlayerItem> changed)
        {
            Replace(list, changed, i => i.ID);
        }

        // Each changed entry takes the place of the one with its ID; an unknown ID is appended.
        static void Replace<T>(List<T> list, List<T> changed, Func<T, string> id)
        {
            foreach (T item in changed)
            {
                int index = list.FindIndex(i => id(i) == id(item));
                if (index < 0) { list.Add(item); }
                else { list[index] = item; }
            }
        }
    }

    /// <summary>
    /// The player's soldier amounts as the server last sent them, and when they came.
    /// </summary>
    public static class AmountHelper
    {
        public static int SoldierAmount { get; private set; }
        public static int MaxSoldierAmount { get; private set; }
        public static int MinuteSoldierAmount { get; private set; }
        public static DateTime ReceivedTime { get; private set; }

        public static void Receive(DPlayer player)
        {
            SoldierAmount = player.SoldierAmount;
            MaxSoldierAmount = player.MaxSoldierAmount;
            MinuteSoldierAmount = player.MinuteSoldierAmount;
            ReceivedTime = DateTime.Now;
        }
    }
}
