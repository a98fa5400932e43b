/*
 * Carries a string value together with an assembly name and a dictionary name.
 */
using System;
using System.Collections.Generic;

namespace FenraNo.Manager
{
    public class StringDictionaryValue
    {
        public String Assembly { get; set; }
        public String Dictionary { get; set; }
        public String Value { get; set; }
    }
}
