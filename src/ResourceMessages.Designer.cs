using System.Globalization;
using System.Resources;

namespace SevenDeskBar
{
    /// <summary>
    /// Strongly typed access to the messages in ResourceMessages.resx, in the current UI language.
    /// </summary>
    internal class ResourceMessages
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SevenDeskBar.ResourceMessages", typeof(ResourceMessages).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture { get; set; }

        internal static string AskOverwriteFile
        {
            get { return ResourceManager.GetString("AskOverwriteFile", Culture); }
        }

        internal static string ErrorFileInclusion
        {
            get { return ResourceManager.GetString("ErrorFileInclusion", Culture); }
        }

        internal static string ErrorFolderInclusion
        {
            get { return ResourceManager.GetString("ErrorFolderInclusion", Culture); }
        }

        internal static string ErrorToolbarCreation
        {
            get { return ResourceManager.GetString("ErrorToolbarCreation", Culture); }
        }

        internal static string FileCopyTitle
        {
            get { return ResourceManager.GetString("FileCopyTitle", Culture); }
        }

        internal static string GenericErrorTitle
        {
            get { return ResourceManager.GetString("GenericErrorTitle", Culture); }
        }

        internal static string InvalidFile
        {
            get { return ResourceManager.GetString("InvalidFile", Culture); }
        }
    }
}
