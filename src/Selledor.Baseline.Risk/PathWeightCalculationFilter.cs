/*
 * Computes each enabled node's pathWeight as the longest weighted path reaching it. Nodes are
 * walked in topological order, so every predecessor's value is already set. A node with no enabled
 * incoming edge gets 0.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	internal class PathWeightCalculationFilter : ModelFilter
	{
		public override void Apply(Model projectModel)
		{
			Node[] topologicalOrder = projectModel.graphModel.topologicalOrder;
			double maxPathWeightFound;
			foreach( Node node in topologicalOrder )
			{
				if (node.enabled){	
					maxPathWeightFound = double.NegativeInfinity;

					for( int i = 0; i < node.predecessors.Length; i++ )
					{
						Edge predEdge = node.predecessors[i];
						if(predEdge.enabled){	

							// Edges with canIncrease are reset to plannedWeigth, dropping any
							// drawn weight, then stretched to wait for dest.startDate. For
							// example, source at 3, weight 2 and start date 8 give path 5, so 3 is
							// added and the edge weight becomes 5.
							if( predEdge.canIncrease )
							{
								predEdge.weigth = predEdge.plannedWeigth;
							}
	
							double path = predEdge.source.pathWeight + predEdge.weigth;
							if( predEdge.canIncrease && path < predEdge.dest.startDate )
							{
								double extraTime = predEdge.dest.startDate - path;	
								path += extraTime;
								predEdge.weigth += extraTime;
							}
		
							if( path > maxPathWeightFound )
							{
								maxPathWeightFound = path;
							}
						}
					}
					if( double.IsNegativeInfinity( maxPathWeightFound ) )
					{
						maxPathWeightFound = 0;
					}
					node.pathWeight = maxPathWeightFound;
				}
			}
		}
	}
}
