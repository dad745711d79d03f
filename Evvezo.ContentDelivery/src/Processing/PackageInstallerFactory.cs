/*
 * Chooses an installer from the runtime type of the download ticket. The checks run in a fixed
 * order and the first type that matches wins. A ticket of any other type, or a null ticket, gets
 * null back.
 */
using Evvezo.ContentDelivery.Ootbe;

namespace Evvezo.ContentDelivery.Processing
{
    public class PackageInstallerFactory
    {
         public static IPackageInstaller GetInstaller(BaseDownloadTicket ticket )
         {
             if (ticket is CoverDownloadTicket)
             {
                 MetaInstaller installer = new MetaInstaller(ticket);
                 return installer;
             }
             else if (ticket is BookDownloadTicket)
             {
                 ContentInstaller installer = new ContentInstaller(ticket);
                 return installer;
             }
             else if(ticket is IndexDownloadTicket)
             {
                 SearchIndexInstaller installer = new SearchIndexInstaller(ticket);
                 return installer;
             }
             else if(ticket is ECDownloadTicket)
             {
                 EnhancedContentInstaller installer = new EnhancedContentInstaller(ticket);
                 return installer;
             }
             // Callers receive null when no case matched and must check for it.
             return null;
         }
    }
}
