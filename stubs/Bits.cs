// Stand-in for the System.Net.BITS library, which is not to be had here (BITS is a Windows
// service): a job's files are transferred from their URLs to their local paths by WebClient when
// the job is resumed. Only the members SystemLog.bitsTest uses, compiled into the program.
namespace System.Net.BITS
{
    using System.Collections.Generic;

    public class Manager
    {
        public List<Job> Jobs = new List<Job>();
    }

    public class Job
    {
        public string Name;
        public Dictionary<string, string> Files = new Dictionary<string, string>();

        public Job(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Starts the transfer of each file in the background, as BITS does. A failed transfer
        /// ends quietly, as a BITS job in error does not stop the program.
        /// </summary>
        public void Resume()
        {
            foreach (KeyValuePair<string, string> file in Files)
            {
                string remote = file.Key;
                string local = file.Value;
                System.Threading.ThreadPool.QueueUserWorkItem(state =>
                {
                    try
                    {
                        new WebClient().DownloadFile(remote, local);
                    }
                    catch (WebException)
                    {
                    }
                });
            }
        }
    }
}
