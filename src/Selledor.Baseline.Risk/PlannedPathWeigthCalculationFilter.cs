/*
 * Computes plannedPathWeight for each enabled node in topological order. The value is the largest
 * sum of a source's plannedPathWeight and the edge weigth over the node's enabled incoming edges.
 */
using Selledor.Baseline.ProjectModel;

namespace Selledor.Baseline.Risk
{
	internal class PlannedPathWeigthCalculationFilter : ModelFilter
	{
		public override void Apply(Model projectModel)
		{
			Node[] topologicalOrder = projectModel.graphModel.topologicalOrder;
			double maxPathWeightFound = 0;
			long i;
			for( i=0; i < topologicalOrder.Length; i++ )
			{
				Node node = topologicalOrder[i];
				if( node.enabled ){ 
					// The maximum starts at 0, so a node with no enabled predecessors, or with
					// only negative sums, gets 0. Unlike the simulated pass, no edge is stretched.
					maxPathWeightFound = 0;
	
					for( long j = 0; j < node.predecessors.Length; j++ )
					{
						Edge predEdge = node.predecessors[j];
						
						if(predEdge.enabled){	
							double calculPathWeight = (predEdge.source.plannedPathWeight) + (predEdge.weigth);
		
							if( calculPathWeight > maxPathWeightFound )
							{
								maxPathWeightFound = calculPathWeight;
							}
						}
					}
					node.plannedPathWeight = maxPathWeightFound;
				}
			}
		}
	}
}
