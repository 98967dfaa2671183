/*
 * Defines the "6.0" exchange in which a terminal reports its software and hardware inventory and
 * gets back a success flag. Every request property is signed, so each non-null string, and both
 * numeric IDs as text, feeds MakeSign. TerminalDeviceRequestMapper builds the request from its
 * constructor arguments and returns it from getDTO. Process copies Success from a
 * Response_TerminalDevices and throws for any other DTO.
 */
using System;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    public abstract class TerminalDevices : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "6.0";
            }
        }

        public override string ExtensionData
        {
            get
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Запрос со сведениями об устройствах и программном обеспечении терминала
    /// </summary>
    public class Request_TerminalDevices : TerminalDevices
    {
        [SignedMember]
        public Int64 Terminal_ID { get; set; }
        [SignedMember]
        public String Software { get; set; }
        [SignedMember]
        public String Printer { get; set; }
        [SignedMember]
        public String Validator { get; set; }
        [SignedMember]
        public String Modem { get; set; }
        [SignedMember]
        public string OS { get; set; }
        [SignedMember]
        public string Hardware { get; set; }
        [SignedMember]
        public string VisualizationLevelWPF {get;set; }
        /// <summary>
        /// Signed, but IsValid does not check it, so a zero Sim is accepted.
        /// </summary>
        [SignedMember]
        public Int64 Sim { get; set; }

        public Request_TerminalDevices()
        { 
        }

        /// <summary>
        /// Arguments map in order to Terminal_ID, Software, Printer, Validator, Modem, OS,
        /// Hardware, VisualizationLevelWPF and Sim.
        /// </summary>
        public Request_TerminalDevices(Int64 terminal_id, String sft, String prt, String val, String mod, string ops, string hardware, string vs, Int64 sm)
        {
            Terminal_ID = terminal_id;
            Software = sft;
            Printer = prt;
            Validator = val;
            Modem = mod;
            OS = ops;
            Hardware = hardware;
            VisualizationLevelWPF = vs;
            Sim = sm;
        }

        public override bool IsValid
        {
            get
            {
                // Requires a nonzero Terminal_ID and all seven strings to be non-empty. A single
                // empty string, for example Modem, makes the report invalid.
                if (Terminal_ID == 0 || String.IsNullOrEmpty(Software) || String.IsNullOrEmpty(Printer) || String.IsNullOrEmpty(Validator) || String.IsNullOrEmpty(Modem) || String.IsNullOrEmpty(OS) || String.IsNullOrEmpty(Hardware) || String.IsNullOrEmpty(VisualizationLevelWPF))
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_TerminalDevices : TerminalDevices
    {
        [SignedMember]
        public Boolean Success { get; set; }

        public Response_TerminalDevices()
        { 
        }

        public Response_TerminalDevices(Boolean result)
        {
            Success = result;
        }

        public override bool IsValid
        {
            get
            {
                // Always valid. An unset Success is simply false.
                return true;
            }
        }
    }

    public class TerminalDeviceRequestMapper : ITypeDTOMapper
    {
        private Request_TerminalDevices tdReq;
        public virtual Boolean Success { get; set; }

        public TerminalDeviceRequestMapper(Int64 terminal_id, String sft, String prt, String val, String mod, string ops, string hardware, string vs, Int64 sm)
        {
            // Passes its arguments through in the same order as the request constructor.
            tdReq = new Request_TerminalDevices(terminal_id, sft, prt, val, mod, ops, hardware, vs, sm);
        }

        public virtual BaseDTO getDTO()
        {
            return tdReq;
        }

        public void Process(BaseDTO dto)
        {
            Response_TerminalDevices tdr = dto as Response_TerminalDevices;
            // Handles both a null dto and a reply of the wrong type.
            if (tdr == null)
                throw new ArgumentException("Неверный аргумент");
            Success = tdr.Success;
        }
    }
}
