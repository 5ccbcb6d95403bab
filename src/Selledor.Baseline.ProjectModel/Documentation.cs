namespace Selledor.Baseline.ProjectModel {
   using System.Xml.Serialization;

   [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
   [System.SerializableAttribute()]
   [System.Diagnostics.DebuggerStepThroughAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.vendor.example/xml/ProjectMetadata.xsd")]
   public partial class Documentation {
      
      private DocumentationFields plain_textField;
      
      private DocumentationFields rich_textField;
      
      public DocumentationFields PlainText {
         get {
            return this.plain_textField;
         }
         set {
            this.plain_textField = value;
         }
      }
      
      public DocumentationFields RichText {
         get {
            return this.rich_textField;
         }
         set {
            this.rich_textField = value;
         }
      }
   }
}
