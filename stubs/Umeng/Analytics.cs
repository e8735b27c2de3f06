// Stand-in for the Umeng analytics SDK: reports nothing; it records what it was told, for the host to read.
using System.Collections.Generic;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>Stand-in only: whether Start was called, whether logging is on, and each report made.</summary>
        public static bool Started { get; private set; }
        public static bool LogEnabled { get; private set; }
        public static readonly List<string> Reports = new List<string>();

        public static void Start()
        {
            Started = true;
        }

        public static void SetLogEnabled(bool value)
        {
            LogEnabled = value;
        }

        protected static void Report(string line)
        {
            Reports.Add(line);
        }
    }

    public class GA : Analytics
    {
        public enum BonusSource
        {
            宝箱钥匙奖励 = 1,
            广告奖励 = 2,
            复活 = 3
        }

        public static void StartLevel(string level) { Report("StartLevel " + level); }
        public static void FinishLevel(string level) { Report("FinishLevel " + level); }
        public static void FailLevel(string level) { Report("FailLevel " + level); }
        public static void Use(string item, int amount, double price) { Report("Use " + item + " " + amount); }
        public static void Bonus(string item, int amount, double price, BonusSource source) { Report("Bonus " + item + " " + amount + " " + source); }
    }
}
