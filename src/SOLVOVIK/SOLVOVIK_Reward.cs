using System;
namespace SOLVOVIK {
    /// <summary>
    /// Event data for OnAdRewarded. The bridge fills only Amount.
    /// </summary>
    public class ZXReward : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the virutal currency type of the reward. The maximum
        /// number of characters supported will be determine by the ad network.
        /// An app may specify a null string if it knows the currency type in
        /// advance and does not wish to receive this information in a callback.
        /// </summary>
        /// <returns>The virtual currency type of the reward.</returns>
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets the amount of the reward. An app may specify 0 if it
        /// already knows the reward amount in advance (if it has set up the
        /// server-side callback) and does not wish to receive this information
        /// in a callback.
        /// </summary>
        /// <returns></returns>
        public double Amount { get; set; }
    }

    /// <summary>
    /// Carries the message text that the native side passed to CallOnAdFailedToLoad.
    /// </summary>
    public class ZXAdFailedToLoadEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets or sets the message of the failed massage
        /// </summary>
        /// <returns></returns>
        public string Message { get; set; }
    }

}
