/*
 * A string key-value pair and an empty TimeWatch class.
 */
namespace GameSeed.Data
{
    public class KeyValue
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class TimeWatch { }
}
