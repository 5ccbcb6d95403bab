namespace Selledor.Baseline.ProjectModel {
   using System.Xml.Serialization;

   [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
   [System.SerializableAttribute()]
   [System.Diagnostics.DebuggerStepThroughAttribute()]
   [System.ComponentModel.DesignerCategoryAttribute("code")]
   [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://resources.vendor.example/xml/ProjectMetadata.xsd")]
   public partial class DocumentationFields {
      
      private string definitionField;
      
      private string challengesField;
      
      private string situationField;
      
      private string assumptionsField;
      
      private string bestField;
      
      private string probableField;
      
      private string worstField;
      
      private string corrective_actionsField;
      
      public string Definition {
         get {
            return this.definitionField;
         }
         set {
            this.definitionField = value;
         }
      }
      
      public string Challenges {
         get {
            return this.challengesField;
         }
         set {
            this.challengesField = value;
         }
      }
      
      public string Situation {
         get {
            return this.situationField;
         }
         set {
            this.situationField = value;
         }
      }
      
      public string Assumptions {
         get {
            return this.assumptionsField;
         }
         set {
            this.assumptionsField = value;
         }
      }
      
      public string Best {
         get {
            return this.bestField;
         }
         set {
            this.bestField = value;
         }
      }
      
      public string Probable {
         get {
            return this.probableField;
         }
         set {
            this.probableField = value;
         }
      }
      
      public string Worst {
         get {
            return this.worstField;
         }
         set {
            this.worstField = value;
         }
      }
      
      public string CorrectiveActions {
         get {
            return this.corrective_actionsField;
         }
         set {
            this.corrective_actionsField = value;
         }
      }
   }
}
