// Second copies of the xsd classes color, linelook and font, moved out of Schema.cs: the
// copies in 009's CashflowCurveSchema.cs are built (its font is the fuller one), so this file
// stays out of the build.
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class color {
        
        private byte rField;
        
        private byte gField;
        
        private byte bField;

        /// <remarks/>
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
        
        /// <remarks/>
        public byte g {
            get {
                return this.gField;
            }
            set {
                this.gField = value;
            }
        }
        
        /// <remarks/>
        public byte b {
            get {
                return this.bField;
            }
            set {
                this.bField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class linelook {
        
        private sbyte styleField;
        
        private sbyte widthField;
        
        private color colorField;

        /// <remarks/>
        public sbyte style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
        
        /// <remarks/>
        public sbyte width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public color color {
            get {
                return this.colorField;
            }
            set {
                this.colorField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class font {
        
        private string fontNameField;
        
        private sbyte widthField;
        
        private sbyte heightField;
        
        private bool boldField;
        
        private bool boldFieldSpecified;
        
        private bool italicField;
        
        private bool italicFieldSpecified;
        
        private bool underlineField;
        
        private bool underlineFieldSpecified;
        
        private sbyte pitchAndFamilyField;

        /// <remarks/>
        public string fontName {
            get {
                return this.fontNameField;
            }
            set {
                this.fontNameField = value;
            }
        }
        
        /// <remarks/>
        public sbyte width {
            get {
                return this.widthField;
            }
            set {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public sbyte height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
            }
        }
        
        /// <remarks/>
        public bool bold {
            get {
                return this.boldField;
            }
            set {
                this.boldField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool boldSpecified {
            get {
                return this.boldFieldSpecified;
            }
            set {
                this.boldFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool italic {
            get {
                return this.italicField;
            }
            set {
                this.italicField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool italicSpecified {
            get {
                return this.italicFieldSpecified;
            }
            set {
                this.italicFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool underline {
            get {
                return this.underlineField;
            }
            set {
                this.underlineField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool underlineSpecified {
            get {
                return this.underlineFieldSpecified;
            }
            set {
                this.underlineFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public sbyte pitchAndFamily {
            get {
                return this.pitchAndFamilyField;
            }
            set {
                this.pitchAndFamilyField = value;
            }
        }
    }
