using System;
using System.Linq;
using System.Xml.Serialization;
using log4net;

using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.Config;

namespace Selledor.Baseline.Risk
{
	/// <summary>
	/// ConfigurationPreprocessingFilter implementation
	/// </summary>
	internal class ConfigurationPreprocessingFilter : ModelFilter
	{
		/// <summary>
		/// pre-process the configuration for use in the strain model
		/// </summary>
		public override void Apply(Model projectModel)
		{						
			// The config is read from the model's property bag; if it is missing, no filter step
			// runs and the model is left as it was.
			RiskConfig riskConfig = (RiskConfig) projectModel.modelProperty["riskSimulationConfig"];
			if(riskConfig==null){return;}
			
			if(riskConfig.cost_simulation!=null){

				// remove the milestone truimming for any project summary
				// with a primavera loader, because we do NOT OWN the primavera file and thus
				// certain summaries would act unexpectedly
				riskConfig.cost_simulation.milestones_config = null;

				// add all the summaries
				SimulationConfig simConfig = riskConfig.cost_simulation.base_config;
				// Rebuilds the cost summary list from every summary in the digest except the
				// project and the BBS root. All of them share the single base_config instance, so
				// changing one entry's config changes them all.
				Config.Summary[] anySummaries = 
					System.Linq.Enumerable.Where(projectModel.projectDigest.summaryDigest.Keys,s=>!projectModel.project.Id.Equals(s.Id))
										  .Where(s=>!projectModel.project.BbsSummaryRoot.Id.Equals(s.Id))
										  .Select(s=>new Config.Summary{config=simConfig,id=s.Id.ToString()})
										  .ToArray();
				// Replaces any summaries the caller supplied; per-summary settings from the loaded
				// XML are lost.
				riskConfig.cost_simulation.summaries_config = anySummaries;
			
				// remove id of the project from summaries_config (as pocues will emit a log message)
				if(riskConfig.cost_simulation.summaries_config!=null){
					// Each id must parse as a Guid, or the Guid constructor throws. After the step
					// above the project id is already excluded, so this filter only matters if
					// that step changes.
					Config.Summary[] summaries = Array.FindAll(riskConfig.cost_simulation.summaries_config, 
						(s) => !projectModel.project.Id.Equals(new Guid(s.id)));
					riskConfig.cost_simulation.summaries_config = summaries;
				}
			}

			if(riskConfig.cashflow_simulation!=null){

				// remove the milestone truimming for any project summary
				// with a primavera loader, because we do NOT OWN the primavera file and thus
				// certain summaries would act unexpectedly
				riskConfig.cashflow_simulation.milestones_config = null;

				// treat just the summaries
				if(riskConfig.cashflow_simulation.summaries_config!=null){
					// Unlike the cost branch, the caller's cashflow summaries are kept and only
					// the project entry is dropped. An id that is not a Guid throws here too.
					Config.Summary[] summaries = 
						System.Linq.Enumerable.Where(riskConfig.cashflow_simulation.summaries_config, 
							(s) => !projectModel.project.Id.Equals(new Guid(s.id)))
						.ToArray();
					
					riskConfig.cashflow_simulation.summaries_config = summaries;
				}
			}
		}
	}
}
