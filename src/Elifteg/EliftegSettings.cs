namespace Elifteg
{
    /// <summary>
    /// The options that Elifteg keeps in settings.xml, written and read with XmlSerializer.
    /// </summary>
    public class EliftegSettings
    {
        public bool InOrder;
        public bool Pin;
        public bool DroppedImmediately;
        public bool AlertWhenComplete;
        public bool RequestCredentialsOnDrop;
        public bool UseSavedCredentialsOnDrop;
        public bool SaveCredentials;
        public string DownloadPath;
        public string SavedUser;
        public string SavedPass;
    }
}
