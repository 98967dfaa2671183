/*
 * Serializable banner settings: a terminal id, a GUID, a copy flag and a list of advertising
 * places, each naming a place, a file and a provider id.
 */
using System;
using System.Collections.Generic;

namespace Core.Settings.Custom.Banners
{
    [Serializable]
    public class AdvertisingPlace
    {
        public AdvertisingPlaceEnum Place { get; set; }

        public String FileName { get; set; }

        public string ProviderId { get; set; }

        public AdvertisingPlace()
        {
            // New places start as PlaceUnknown until a real place is assigned.
            Place = AdvertisingPlaceEnum.PlaceUnknown;
        }
    }

    [Serializable]
    public class BannersSettings : IAutoValidate
    {
        public long TerminalId { get; set; }

        public bool NeedCopy { get; set; }

        public string GUID { get; set; }
        
        public List<AdvertisingPlace> Banners { get; set; }

        public bool IsValid
        {
            get
            {
                // Invalid when the terminal id is zero, the GUID is null or empty, or the list is
                // null. An empty Banners list still counts as valid.
                if (
                    TerminalId == 0 || 
                    string.IsNullOrEmpty(GUID) ||
                    Banners == null)
                    return false;

                return true;
            }
        }
    }
}
