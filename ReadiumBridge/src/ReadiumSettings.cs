/*
 * Converts reader settings between a loosely typed dictionary and typed properties for font size
 * and synthetic spread, using the keys fontSize and syntheticSpread.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ReadiumBridge.Models;

namespace ReadiumBridge
{
    public class ReadiumSettings
    {
        private readonly string FontSizeKey = "fontSize";
        private readonly string SyntheticSpreadTypeKey = "syntheticSpread";

        public int FontSizePts { get; set; }
        public SyntheticSpreadType SyntheticSpreadType { get; set; }

        public ReadiumSettings(Dictionary<string,object> settings)
        {
            if(settings.ContainsKey(FontSizeKey))
            {
                // Going through ToString accepts either a boxed number or a string, so 14 and "14"
                // both give 14; text such as "14.5" throws.
                FontSizePts = Convert.ToInt32(settings[FontSizeKey].ToString());
            }
            if(settings.ContainsKey(SyntheticSpreadTypeKey))
            {
                SyntheticSpreadType = (SyntheticSpreadType)Enum.Parse(typeof(SyntheticSpreadType), settings[SyntheticSpreadTypeKey].ToString(), true);
            }
        }

        public Dictionary<string, object> ToDictionary()
        {
            // Writes the spread mode as a lowercased enum name, which the constructor can read
            // back because it parses without regard to case.
            return new Dictionary<string, object> { { FontSizeKey, FontSizePts }, { SyntheticSpreadTypeKey, SyntheticSpreadType.ToString().ToLower() } };
        }
    }
}
