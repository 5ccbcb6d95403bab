    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class paretoDiagram {
        
        private string typeField;
        
        private bool extRiskField;
        
        private bool withCashflowField;
        
        private color bodyBackgroundColorField;
        
        private color bodyBackgroundColor2Field;
        
        private color headerBackgroundColorField;
        
        private color shadowBackgroundColorField;
        
        private bool timePathsField;
        
        private sbyte visibleElementsField;
        
        private string factorHeaderField;
        
        private string priorityHeaderField;
        
        private string profileHeaderField;
        
        private paretoDiagramFrame frameField;
        
        private paretoDiagramHeaderFont headerFontField;
        
        private paretoDiagramProfileFont profileFontField;
        
        private paretoDiagramPriorityFont priorityFontField;
        
        private paretoDiagramProfileSpine profileSpineField;
        
        private paretoDiagramTasklook tasklookField;
        
        private paretoDiagramCashflowlook cashflowlookField;
        
        private paretoDiagramExternalRisklook externalRisklookField;

        /// <remarks/>
        public string type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public bool extRisk {
            get {
                return this.extRiskField;
            }
            set {
                this.extRiskField = value;
            }
        }
        
        /// <remarks/>
        public bool withCashflow {
            get {
                return this.withCashflowField;
            }
            set {
                this.withCashflowField = value;
            }
        }
        
        /// <remarks/>
        public color bodyBackgroundColor {
            get {
                return this.bodyBackgroundColorField;
            }
            set {
                this.bodyBackgroundColorField = value;
            }
        }
        
        /// <remarks/>
        public color bodyBackgroundColor2 {
            get {
                return this.bodyBackgroundColor2Field;
            }
            set {
                this.bodyBackgroundColor2Field = value;
            }
        }
        
        /// <remarks/>
        public color headerBackgroundColor {
            get {
                return this.headerBackgroundColorField;
            }
            set {
                this.headerBackgroundColorField = value;
            }
        }
        
        /// <remarks/>
        public color shadowBackgroundColor {
            get {
                return this.shadowBackgroundColorField;
            }
            set {
                this.shadowBackgroundColorField = value;
            }
        }
        
        /// <remarks/>
        public bool timePaths {
            get {
                return this.timePathsField;
            }
            set {
                this.timePathsField = value;
            }
        }
        
        /// <remarks/>
        public sbyte visibleElements {
            get {
                return this.visibleElementsField;
            }
            set {
                this.visibleElementsField = value;
            }
        }
        
        /// <remarks/>
        public string factorHeader {
            get {
                return this.factorHeaderField;
            }
            set {
                this.factorHeaderField = value;
            }
        }
        
        /// <remarks/>
        public string priorityHeader {
            get {
                return this.priorityHeaderField;
            }
            set {
                this.priorityHeaderField = value;
            }
        }
        
        /// <remarks/>
        public string profileHeader {
            get {
                return this.profileHeaderField;
            }
            set {
                this.profileHeaderField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramFrame frame {
            get {
                return this.frameField;
            }
            set {
                this.frameField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramHeaderFont headerFont {
            get {
                return this.headerFontField;
            }
            set {
                this.headerFontField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramProfileFont profileFont {
            get {
                return this.profileFontField;
            }
            set {
                this.profileFontField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramPriorityFont priorityFont {
            get {
                return this.priorityFontField;
            }
            set {
                this.priorityFontField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramProfileSpine profileSpine {
            get {
                return this.profileSpineField;
            }
            set {
                this.profileSpineField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramTasklook tasklook {
            get {
                return this.tasklookField;
            }
            set {
                this.tasklookField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramCashflowlook cashflowlook {
            get {
                return this.cashflowlookField;
            }
            set {
                this.cashflowlookField = value;
            }
        }
        
        /// <remarks/>
        public paretoDiagramExternalRisklook externalRisklook {
            get {
                return this.externalRisklookField;
            }
            set {
                this.externalRisklookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class polygonlook {
        
        private fillPatern fillPatternField;
        
        private color backColorField;
        
        private outline outlineField;

        /// <remarks/>
        public fillPatern fillPattern {
            get {
                return this.fillPatternField;
            }
            set {
                this.fillPatternField = value;
            }
        }
        
        /// <remarks/>
        public color backColor {
            get {
                return this.backColorField;
            }
            set {
                this.backColorField = value;
            }
        }
        
        /// <remarks/>
        public outline outline {
            get {
                return this.outlineField;
            }
            set {
                this.outlineField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class fillPatern {
        
        private byte styleField;
        
        private sbyte hatchField;
        
        private color colorField;

        /// <remarks/>
        public byte style {
            get {
                return this.styleField;
            }
            set {
                this.styleField = value;
            }
        }
        
        /// <remarks/>
        public sbyte hatch {
            get {
                return this.hatchField;
            }
            set {
                this.hatchField = value;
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
    public class outline {
        
        private linelook linelookField;

        /// <remarks/>
        public linelook linelook {
            get {
                return this.linelookField;
            }
            set {
                this.linelookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramFrame {
        
        private linelook lineLookField;

        /// <remarks/>
        public linelook lineLook {
            get {
                return this.lineLookField;
            }
            set {
                this.lineLookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramHeaderFont {
        
        private paretoDiagramHeaderFontLabelLook labelLookField;

        /// <remarks/>
        public paretoDiagramHeaderFontLabelLook labelLook {
            get {
                return this.labelLookField;
            }
            set {
                this.labelLookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramHeaderFontLabelLook {
        
        private font fontField;

        /// <remarks/>
        public font font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramProfileFont {
        
        private paretoDiagramProfileFontLabelLook labelLookField;

        /// <remarks/>
        public paretoDiagramProfileFontLabelLook labelLook {
            get {
                return this.labelLookField;
            }
            set {
                this.labelLookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramProfileFontLabelLook {
        
        private font fontField;

        /// <remarks/>
        public font font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramPriorityFont {
        
        private paretoDiagramPriorityFontLabelLook labelLookField;

        /// <remarks/>
        public paretoDiagramPriorityFontLabelLook labelLook {
            get {
                return this.labelLookField;
            }
            set {
                this.labelLookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramPriorityFontLabelLook {
        
        private font fontField;

        /// <remarks/>
        public font font {
            get {
                return this.fontField;
            }
            set {
                this.fontField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramProfileSpine {
        
        private linelook lineLookField;

        /// <remarks/>
        public linelook lineLook {
            get {
                return this.lineLookField;
            }
            set {
                this.lineLookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramTasklook {
        
        private paretoDiagramTasklookPolygonlook polygonlookField;

        /// <remarks/>
        public paretoDiagramTasklookPolygonlook polygonlook {
            get {
                return this.polygonlookField;
            }
            set {
                this.polygonlookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramTasklookPolygonlook {
        
        private fillPatern fillPatternField;
        
        private color backColorField;
        
        private outline outlineField;

        /// <remarks/>
        public fillPatern fillPattern {
            get {
                return this.fillPatternField;
            }
            set {
                this.fillPatternField = value;
            }
        }
        
        /// <remarks/>
        public color backColor {
            get {
                return this.backColorField;
            }
            set {
                this.backColorField = value;
            }
        }
        
        /// <remarks/>
        public outline outline {
            get {
                return this.outlineField;
            }
            set {
                this.outlineField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramCashflowlook {
        
        private polygonlook polygonlookField;

        /// <remarks/>
        public polygonlook polygonlook {
            get {
                return this.polygonlookField;
            }
            set {
                this.polygonlookField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class paretoDiagramExternalRisklook {
        
        private polygonlook polygonlookField;

        /// <remarks/>
        public polygonlook polygonlook {
            get {
                return this.polygonlookField;
            }
            set {
                this.polygonlookField = value;
            }
        }
    }
