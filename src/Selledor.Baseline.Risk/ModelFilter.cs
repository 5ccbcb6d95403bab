using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// ModelFilter implementation
	/// </summary>
	public abstract class ModelFilter
	{
		/// <summary>
		/// empty implementation
		/// </summary>
		public virtual void Initialize(Model projectModel)
		{
		}
		/// <summary>
		/// empty implementation
		/// </summary>
		public virtual void Finish()
		{
		}
		/// <summary>
		/// empty implementation
		/// </summary>
		public virtual void Apply(Model projectModel)
		{
		}
		/// <summary>
		/// empty implementation
		/// </summary>
		public virtual void Reset(Model projectModel)
		{
		}
	}
}
