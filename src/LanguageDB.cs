/*
 * Translates interface keys through the native language library and falls back to the key itself
 * when the call throws. The one-argument overload always uses the SchedulerConfiguration module.
 */
namespace BelneVel.WNS_ConsistencyScheduler
{
    // Helper class to internationalise strings
    class LanguageDB
    {
        public const string ModuleName = "SchedulerConfiguration";

        public static string GetLanguageString(string module, string key)
        {
            string res = key;
            try
            {
                LandaliaDbWrapper3_0.GetLanguageString(out res, module, key);
            }
            catch
            {
                res = key;
            }
            return res;
        }

        public static string GetLanguageString(string key)
        {
            return LanguageDB.GetLanguageString(ModuleName, key);
        }
    }
}
