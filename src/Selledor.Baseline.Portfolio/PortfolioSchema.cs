using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using Selledor.Utils.Time;

namespace Selledor.Baseline.Portfolio
{
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	[XmlRootAttribute("portfolio", Namespace="http://resources.selledor.com/xml/Portfolio.xsd", IsNullable=false)]
	public class PortfolioSchema
	{
		
		private Portfolio rootField;
		
		private List<PortfolioRelationship> relationshipsField;
		
		private System.DateTime timestampField;
		
		private string idSchemaField;
		
		[XmlElementAttribute("root")]
		public Portfolio Root
		{
			get
			{
				return this.rootField;
			}
			set
			{
				this.rootField = value;
			}
		}

		[XmlArrayAttribute("relationships", IsNullable = true)]
		[XmlArrayItemAttribute("relationship", IsNullable=false)]
		public List<PortfolioRelationship> Relationships
		{
			get
			{
				return this.relationshipsField;
			}
			set
			{
				this.relationshipsField = value;
			}
		}
		
		[XmlAttributeAttribute("timestamp")]
		public System.DateTime Timestamp
		{
			get
			{
				return this.timestampField;
			}
			set
			{
				this.timestampField = Selledor.Utils.Time.Timestamp.ToUTC(value);
			}
		}
		
		[XmlAttributeAttribute("id_schema")]
		public string IdSchema
		{
			get
			{
				return this.idSchemaField;
			}
			set
			{
				this.idSchemaField = value;
			}
		}
	}

	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlIncludeAttribute(typeof(ProjectLink))]
	[XmlIncludeAttribute(typeof(Portfolio))]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	public abstract class PortfolioEntity
	{
		
		private System.Guid idField;
		
		private string nameField;
		
		private System.DateTime finishField;
		
		private System.DateTime startField;

        private System.DateTime wbsStartField;

        private System.DateTime bbsStartField;

        private System.DateTime wbsFinishField;

        private System.DateTime bbsFinishField;

        private List<PortfolioEntityFile> filesField;

        [XmlArrayItem("file", IsNullable = true)]
        public List<PortfolioEntityFile> files
        {
            get { return this.filesField; }
            set { this.filesField = value; }
        }

		[XmlAttributeAttribute("id")]
		public System.Guid Id
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}
		
		[XmlAttributeAttribute("name")]
		public string Name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}
		
		[XmlAttributeAttribute("finish")]
		public System.DateTime Finish
		{
			get
			{
				return this.finishField;
			}
			set
			{
				this.finishField = Timestamp.ToUTC(value);
			}
		}
		
		[XmlAttributeAttribute("start")]
		public System.DateTime Start
		{
			get
			{
				return this.startField;
			}
			set
			{
				this.startField = Timestamp.ToUTC(value);
			}
		}

        [XmlAttributeAttribute("bbs_finish")]
        public System.DateTime BbsFinish
        {
            get
            {
                return this.bbsFinishField;
            }
            set
            {
                this.bbsFinishField = Timestamp.ToUTC(value);
            }
        }

        [XmlAttributeAttribute("wbs_finish")]
        public System.DateTime WbsFinish
        {
            get
            {
                return this.wbsFinishField;
            }
            set
            {
                this.wbsFinishField = Timestamp.ToUTC(value);
            }
        }

        [XmlAttributeAttribute("bbs_start")]
        public System.DateTime BbsStart
        {
            get
            {
                return this.bbsStartField;
            }
            set
            {
                this.bbsStartField = Timestamp.ToUTC(value);
            }
        }

        [XmlAttributeAttribute("wbs_start")]
        public System.DateTime WbsStart
        {
            get
            {
                return this.wbsStartField;
            }
            set
            {
                this.wbsStartField = Timestamp.ToUTC(value);
            }
        }

        public virtual PortfolioEntity ProjectEntityFor(Guid id)
        {
            if (!(this.Id == id))
            {
                return null;
            }
            return this;
        }

    }

	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	public class Portfolio : PortfolioEntity
	{
		
		private List<PortfolioEntity> childrenField;
		
		[XmlArrayAttribute("children", IsNullable = true)]
		[XmlArrayItemAttribute("child", IsNullable=false)]
		public List<PortfolioEntity> Children
		{
			get
			{
				return this.childrenField;
			}
			set
			{
				this.childrenField = value;
			}
		}

        [XmlIgnore]
        public List<ProjectLink> Projects
        {
            get
            {
                return GetProjectLinks();
            }
        }

        public ProjectLink ProjectLinkFor(Guid id)
        {

            foreach (ProjectLink link in GetProjectLinks())
            {
                if (link.Id == id)
                {
                    return link;
                }
            }
            return null;
        }

        private List<ProjectLink> GetProjectLinks()
        {
            List<ProjectLink> projects = new List<ProjectLink>();
            Stack<PortfolioEntity> stack = new Stack<PortfolioEntity>();
            stack.Push(this);

            while (stack.Count != 0)
            {
                PortfolioEntity poped = stack.Pop();
                if (poped is ProjectLink)
                {
                    projects.Add((ProjectLink)poped);
                }
                else
                {
                    Portfolio folder = (Portfolio)poped;
                    foreach (PortfolioEntity element in folder.Children ?? new List<PortfolioEntity>())
                    {
                        stack.Push(element);
                    }
                }
            }
            return projects;
        }

        public override PortfolioEntity ProjectEntityFor(Guid id)
        {
            PortfolioEntity target = null;
            target = base.ProjectEntityFor(id);
            if (target == null)
            {
                foreach (PortfolioEntity child in this.childrenField ?? new List<PortfolioEntity>())
                {
                    target = child.ProjectEntityFor(id);
                    if (target != null)
                    {
                        return target;
                    }
                }
                return null;
            }
            return target;
        }
	}
	
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	public class Anchor
	{
		
		private System.Guid entityIdField;
		
		private int anchorIndexField;
		
		private AnchorType anchorTypeField;
		
		[XmlAttributeAttribute("entity_id")]
		public System.Guid EntityId
		{
			get
			{
				return this.entityIdField;
			}
			set
			{
				this.entityIdField = value;
			}
		}
		
		[XmlAttributeAttribute("anchor_index")]
		public int AnchorIndex
		{
			get
			{
				return this.anchorIndexField;
			}
			set
			{
				this.anchorIndexField = value;
			}
		}
		
		[XmlAttributeAttribute("anchor_type")]
		public AnchorType AnchorType
		{
			get
			{
				return this.anchorTypeField;
			}
			set
			{
				this.anchorTypeField = value;
			}
		}

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (!GetType().Equals(obj.GetType()))
                return false;

            Anchor other = (Anchor)obj;

            bool equals = this.entityIdField.Equals(other.entityIdField) &&
                this.anchorIndexField.Equals(other.anchorIndexField) &&
                this.anchorTypeField.Equals(other.anchorTypeField);

            return equals;
        }

        public override int GetHashCode()
        {
            int aIdx = this.anchorIndexField.GetHashCode();
            int aType = this.anchorTypeField.GetHashCode();
            int eId = this.entityIdField.GetHashCode();

            return aIdx + aType +  eId;
        }

	}
	
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	[XmlIncludeAttribute(typeof(AnchorToAnchorRelationship))]
	public class PortfolioRelationship
	{
		
		private int lagField;
		
		private bool lagFieldSpecified;
		
		private System.Guid sourceProjectIdField;
		
		private System.Guid targetProjectIdField;
		
		private System.DateTime sourcePlannedDateField;
		
		[XmlAttributeAttribute("lag")]
		public int Lag
		{
			get
			{
				return this.lagField;
			}
			set
			{
				this.lagField = value;
			}
		}
		
		[XmlIgnoreAttribute()]
		public bool lagSpecified
		{
			get
			{
				return this.lagFieldSpecified;
			}
			set
			{
				this.lagFieldSpecified = value;
			}
		}
		
		[XmlAttributeAttribute("source_project_id")]
		public System.Guid SourceProjectId
		{
			get
			{
				return this.sourceProjectIdField;
			}
			set
			{
				this.sourceProjectIdField = value;
			}
		}
		
		[XmlAttributeAttribute("target_project_id")]
		public System.Guid TargetProjectId
		{
			get
			{
				return this.targetProjectIdField;
			}
			set
			{
				this.targetProjectIdField = value;
			}
		}
		
		[XmlAttributeAttribute("source_planned_date")]
		public System.DateTime SourcePlannedDate
		{
			get
			{
				return this.sourcePlannedDateField;
			}
			set
			{
				this.sourcePlannedDateField = Timestamp.ToUTC(value);
			}
		}
	}
	
	[GeneratedCodeAttribute("xsd", "2.0.50727.42")]
	[SerializableAttribute()]
	[DebuggerStepThroughAttribute()]
	[DesignerCategoryAttribute("code")]
	[XmlTypeAttribute(Namespace="http://resources.selledor.com/xml/Portfolio.xsd")]
	public class AnchorToAnchorRelationship : PortfolioRelationship
	{
		
		private Anchor sourceAnchorField;
		
		private Anchor targetAnchorField;
		
		[XmlElementAttribute("source_anchor")]
		public Anchor SourceAnchor
		{
			get
			{
				return this.sourceAnchorField;
			}
			set
			{
				this.sourceAnchorField = value;
			}
		}
		
		[XmlElementAttribute("target_anchor")]
		public Anchor TargetAnchor
		{
			get
			{
				return this.targetAnchorField;
			}
			set
			{
				this.targetAnchorField = value;
			}
		}
    }
}
