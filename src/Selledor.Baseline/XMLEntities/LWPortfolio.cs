   namespace Selledor.Baseline.XMLEntities
{

using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.selledor.example/xml/PortfolioEntities.xsd")]
[System.Xml.Serialization.XmlRootAttribute("lwportfolio", Namespace="http://resources.selledor.example/xml/PortfolioEntities.xsd", IsNullable=false)]
public class LWPortfolio : MetaEntity {
    
    private LWProject[] projectField;
    
    private LWPortfolio[] portfolioField;
    
    private string responsible1Field;

    [System.Xml.Serialization.XmlElementAttribute("project")]
    public LWProject[] project {
        get {
            return this.projectField;
        }
        set {
            this.projectField = value;
        }
    }

    [System.Xml.Serialization.XmlElementAttribute("portfolio")]
    public LWPortfolio[] portfolio {
        get {
            return this.portfolioField;
        }
        set {
            this.portfolioField = value;
        }
    }

    [System.Xml.Serialization.XmlAttributeAttribute("responsible")]
    public string responsible1 {
        get {
            return this.responsible1Field;
        }
        set {
            this.responsible1Field = value;
        }
    }
}
}
