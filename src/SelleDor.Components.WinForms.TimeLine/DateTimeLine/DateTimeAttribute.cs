/*
 * Defines attribute types whose CreateAttribute returns a DateTimeAttribute that points back at
 * the creating type instance. Because AttributedTimeLineInterval compares types by reference,
 * filtering by type matches only attributes made by that same instance.
 */
using System;
using Selledor.Utils;
using System.Windows.Forms;
using SelleDor.Components.WinForms.TimeLine.Properties;

namespace SelleDor.Components.WinForms.TimeLine.DateTimeLine
{
    public class DateTimeAttribute : ITimeLinePointAttribute
    {
        private ITimeLinePointAttributeType type;
        /// <summary>
        /// Starts true; a plain flag with no effect inside this class.
        /// </summary>
        bool bEnabled = true;

        /// <summary>
        /// Internal, so code outside the assembly obtains attributes through a type's
        /// CreateAttribute.
        /// </summary>
        internal DateTimeAttribute(ITimeLinePointAttributeType type)
        {
            this.type = type;
        }

        public ITimeLinePointAttributeType Type
        {
            get { return type; }
        }

        public bool Enabled
        {
            get { return bEnabled; }
            set { bEnabled = value; }
        }
    }

    public class DateTimeFinishType : ITimeLinePointAttributeType
    {

        public string Name
        {
            get { return Resources.nameFinish; }
        }

        public ITimeLinePointAttribute CreateAttribute()
        {
            return new DateTimeAttribute(this);
        }
    }

    public class DateTimeStartType : ITimeLinePointAttributeType
    {
        public string Name
        {
            get { return Resources.nameStart; }
        }

        public ITimeLinePointAttribute CreateAttribute()
        {
            return new DateTimeAttribute(this);
        }
    }


    public class DateTimeRevisionType : ITimeLinePointAttributeType
    {
        bool bProject;

        public DateTimeRevisionType(bool bProject)
        {
            this.bProject = bProject;
        }

        public bool Project { get { return bProject; } }

        public string Name
        {
            // One class yields two names depending on the flag passed at construction.
            get { return bProject ? Resources.nameProjectRevision : Resources.nameRevision; }
        }

        public ITimeLinePointAttribute CreateAttribute()
        {
            return new DateTimeAttribute(this);
        }
    }

    public class DateTimeExampleType : ITimeLinePointAttributeType
    {
        /// <summary>
        /// Unlike the other types, this name is a fixed literal rather than a resource.
        /// </summary>
        private const String ATTRIBUTE_NAME = "Example Attribute";

        public string Name
        {
            get { return ATTRIBUTE_NAME; }
        }

        public ITimeLinePointAttribute CreateAttribute()
        {
            return new DateTimeAttribute(this);
        }
    }
}
