using System.Xml.Serialization;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
public class sCurveDiagram {
    
    private string typeField;
    
    private bool extRiskField;
    
    private sCurveDiagramSCurveWorst sCurveWorstField;
    
    private sCurveDiagramSCurveProb sCurveProbField;
    
    private sCurveDiagramSCurveBest sCurveBestField;
    
    private sCurveDiagramLabels labelsField;
    
    private color bkColorField;
    
    private color gridColorField;
    
    private color axisColorField;
    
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
    public sCurveDiagramSCurveWorst sCurveWorst {
        get {
            return this.sCurveWorstField;
        }
        set {
            this.sCurveWorstField = value;
        }
    }
    
    /// <remarks/>
    public sCurveDiagramSCurveProb sCurveProb {
        get {
            return this.sCurveProbField;
        }
        set {
            this.sCurveProbField = value;
        }
    }
    
    /// <remarks/>
    public sCurveDiagramSCurveBest sCurveBest {
        get {
            return this.sCurveBestField;
        }
        set {
            this.sCurveBestField = value;
        }
    }
    
    /// <remarks/>
    public sCurveDiagramLabels labels {
        get {
            return this.labelsField;
        }
        set {
            this.labelsField = value;
        }
    }
    
    /// <remarks/>
    public color bkColor {
        get {
            return this.bkColorField;
        }
        set {
            this.bkColorField = value;
        }
    }
    
    /// <remarks/>
    public color gridColor {
        get {
            return this.gridColorField;
        }
        set {
            this.gridColorField = value;
        }
    }
    
    /// <remarks/>
    public color axisColor {
        get {
            return this.axisColorField;
        }
        set {
            this.axisColorField = value;
        }
    }
}

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class sCurveDiagramSCurveWorst {
    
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
    
    private color colorField;
    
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
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class sCurveDiagramSCurveProb {
    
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
public class sCurveDiagramSCurveBest {
    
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
public class sCurveDiagramLabels {
    
    private sbyte gridStyleField;
    
    private sbyte axisStyleField;
    
    private string currencyField;
    
    private string costAxisField;
    
    private string timeAxisField;
    
    private sCurveDiagramLabelsLabelLook labelLookField;
    
    /// <remarks/>
    public sbyte gridStyle {
        get {
            return this.gridStyleField;
        }
        set {
            this.gridStyleField = value;
        }
    }
    
    /// <remarks/>
    public sbyte axisStyle {
        get {
            return this.axisStyleField;
        }
        set {
            this.axisStyleField = value;
        }
    }
    
    /// <remarks/>
    public string currency {
        get {
            return this.currencyField;
        }
        set {
            this.currencyField = value;
        }
    }
    
    /// <remarks/>
    public string costAxis {
        get {
            return this.costAxisField;
        }
        set {
            this.costAxisField = value;
        }
    }
    
    /// <remarks/>
    public string timeAxis {
        get {
            return this.timeAxisField;
        }
        set {
            this.timeAxisField = value;
        }
    }
    
    /// <remarks/>
    public sCurveDiagramLabelsLabelLook labelLook {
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
public class sCurveDiagramLabelsLabelLook {
    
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
