/*
 * Request and response pair for code "20.0": the request names a terminal and the response returns
 * an IList of ParamsTaskItem. The abstract base is named ParamsTasks, while the concrete classes
 * are named ParamsTask.
 */
using System.Collections.Generic;
using ClientServer;

namespace DataTransferObjects
{
	public abstract class ParamsTasks : BaseDTO
	{
        public override string RequestType
        {
            get { return "20.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}
	
    public class Request_ParamsTask : ParamsTasks
    {
        [SignedMember]
        public long TerminalID { get; set; }

        public Request_ParamsTask() { }

        public Request_ParamsTask(long terminal_id)
        {
            TerminalID = terminal_id;
        }

        public override bool IsValid
        {
            get
            {
                // Zero TerminalID fails; any non-zero value passes, including a negative one.
                if (TerminalID == default(long))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_ParamsTask : ParamsTasks
    {
        [SignedMember]
        public IList<ParamsTaskItem> Answer { get; set; }

        public Response_ParamsTask() { }

        /// <summary>
        /// Stores the caller's list by reference.
        /// </summary>
        public Response_ParamsTask(IList<ParamsTaskItem> list)
        {
            Answer = list;
        }

        public override bool IsValid
        {
            get
            {
                // Only a null list fails; an empty list is a valid answer.
                if (Answer == null)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
