/*
 * Defines the request type "5.1" exchange, in which a terminal asks for commission blocks and gets
 * them back as one XML string. The request signs only TerminalID. PartNumber and BufferSize travel
 * unsigned, so they do not change MakeSign's result. ComissionBlockRequestMapper builds the
 * request in its constructor and returns it from getDTO. Its Process method copies the XML text
 * out of a Response_ComissionBlocks and throws for any other DTO.
 */
using System;
using System.Security.Cryptography;

namespace DataTransferObjects
{
    public abstract class ComissionBlock : BaseDTO
    {
        public override string RequestType
        {
            get
            {
                return "5.1";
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

    public class Request_ComissionBlocks : ComissionBlock
    {
        [SignedMember]
        public Int64 TerminalID { get; set; }
        /// <summary>
        /// Not marked SignedMember, so this value and BufferSize are left out of the signature.
        /// </summary>
        public Int32 PartNumber { get; set; }
        public Int32 BufferSize { get; set; }

        public Request_ComissionBlocks()
        {
        }

        public Request_ComissionBlocks(Int64 terminal_id, Int32 part_number, Int32 buffer_size)
        {
            TerminalID = terminal_id;
            PartNumber = part_number;
            BufferSize = buffer_size;
        }

        public override bool IsValid
        {
            get
            {
                // Only TerminalID is checked; any part number or buffer size, zero included,
                // passes.
                if (TerminalID == 0)
                {
                    return false;
                }
                return true;
            }
        }
    }

    public class Response_ComissionBlocks : ComissionBlock
    {
        [SignedMember]
        public String XMLComissionBlocks { get; set; }

        public Response_ComissionBlocks()
        { 
        }

        public Response_ComissionBlocks(String xmlComissions)
        {
            XMLComissionBlocks = xmlComissions;
        }

        public override bool IsValid
        {
            get
            {
                // Always valid, even when XMLComissionBlocks is null or empty.
                return true;
            }
        }
    }

    public class ComissionBlockRequestMapper : ITypeDTOMapper
    {
        private Request_ComissionBlocks cReq;
        public virtual String XMLComissionBlocks { get; set; }

        public ComissionBlockRequestMapper(Int64 terminal_id, Int32 part_number, Int32 buffer_size)
        {
            cReq = new Request_ComissionBlocks(terminal_id, part_number, buffer_size);
        }

        public virtual BaseDTO getDTO()
        {
            return cReq;
        }

        public void Process(BaseDTO dto)
        {
            Response_ComissionBlocks crs = dto as Response_ComissionBlocks;
            // Covers both a null dto and a reply of any other type.
            if (crs == null)
                throw new ArgumentException("Неверный аргумент");
            XMLComissionBlocks = crs.XMLComissionBlocks;
        }
    }
}
