/*
 * Operations on one named service, each answering an eState; ServiceManager carries them out
 * through sc.exe, and CheckForUpdateAsync returns error text instead.
 */
using System;
using System.Threading.Tasks;

namespace TALVIRIX.Reader.InstallManager
{
    public interface IManager
    {
        string NameService { get; }
        eState GetStatus();
        eState Query();
        eState Start();
        eState Stop();
        eState Install(string path, int port);
        eState Uninstall();
        Task<string> CheckForUpdateAsync(string path, string url, Action<string> log);
    }
}
