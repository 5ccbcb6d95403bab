/*
 * Holds data for showing values as readable text: DisplayStringAttribute marks a field with a
 * display string or a resource key, and EnumDisplayEntry holds one value's name, its display text
 * and whether it is hidden.
 */
using System;
using System.Resources;

namespace WPF
{
    public class EnumDisplayEntry
    {
        public string EnumValue 
        { 
            get; 
            set; 
        }

        public string DisplayString 
        { 
            get; 
            set; 
        }

        public bool ExcludeFromDisplay 
        { 
            get;  
            set; 
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class DisplayStringAttribute : Attribute
    {
        readonly String value;
      
        public DisplayStringAttribute(String v)
        {
            this.value = v;
        }

        public String Value
        {
            get
            {
                return this.value;
            }
        }

        public string ResourceKey
        {
            get;
            set;
        }

        public DisplayStringAttribute() { }
    }
}
