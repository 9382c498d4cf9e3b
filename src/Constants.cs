public static class Constants
{
    // Piggy bank gems needed before it can be opened.
    public const int PiggyBankThresholdMin = 100;

    public static class PlayerPrefKey
    {
        public const string TempHighScore_Winter = "TempHighScore_Winter";
        public const string TempHighScore_Classic = "TempHighScore_Classic";
    }
}
