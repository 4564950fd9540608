// Stand-in for OnePF.Options and its enums (OpenIAB Unity plugin): the init settings, held and not read.
using System.Collections.Generic;

namespace OnePF
{
    public class Options
    {
        public bool checkInventory;
        public OptionsVerifyMode verifyMode;
        public Dictionary<string, string> storeKeys = new Dictionary<string, string>();
        public SearchStrategy storeSearchStrategy;
    }

    /// <summary>
    /// The plugin has more verify modes; only this one exists here.
    /// </summary>
    public enum OptionsVerifyMode
    {
        VERIFY_SKIP
    }

    public enum SearchStrategy
    {
        INSTALLER_THEN_BEST_FIT
    }
}
