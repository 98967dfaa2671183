/*
 * Pairs a task ID with its string-keyed parameter dictionary.
 */
using System.Collections.Generic;

namespace ClientServer
{
    public class ParamsTaskItem
    {
        public ParamsTaskItem()
        {
        }

        /// <summary>
        /// Keeps the given dictionary reference as is; null is accepted.
        /// </summary>
        public ParamsTaskItem(long in_taskid, Dictionary<string, string> in_taskparams)
        {
            TaskID = in_taskid;
            TaskParams = in_taskparams;
        }

        public long TaskID { get; set; }
        public Dictionary<string, string> TaskParams { get; set; }
    }
}
