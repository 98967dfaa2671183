/*
 * Request and response pair for code "90.0": the request sends a part number and a buffer size,
 * and the response returns a single Answer string.
 */
namespace DataTransferObjects
{
	public abstract class BindingsDictionary : BaseDTO
	{
        public override string RequestType
        {
            get { return "90.0"; }
        }

        public override string ExtensionData
        {
            get { return string.Empty; }
        }
	}
	
    public class Request_BindingsDictionary : BindingsDictionary
    {
        [SignedMember]
		public int PartNumber { get; set; }
		/// <summary>
		/// Unlike PartNumber, BufferSize carries no SignedMember attribute.
		/// </summary>
		public int BufferSize { get; set; }

        public Request_BindingsDictionary() { }

        public Request_BindingsDictionary(int part_number, int buffer_size)
        {
            PartNumber = part_number;
            BufferSize = buffer_size;
        }

        /// <summary>
        /// Always valid, so part number zero passes, and so does any buffer size, including zero or
        /// a negative value.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }

    public class Response_BindingsDictionary : BindingsDictionary
    {
        [SignedMember]
        public string Answer { get; set; }

        public Response_BindingsDictionary() { }

        public Response_BindingsDictionary(string bindings)
        {
            Answer = bindings;
        }

        /// <summary>
        /// Always valid; a null Answer is not rejected.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return true;
            }
        }
    }
}
