/*
 * Creates one random generator per restriction from that restriction's percentiles and stores the
 * map under "restrictionRandomGenerator".
 */
using Selledor.Baseline.ProjectModel;
using Selledor.Baseline.Risk.RandomGenerators;
using System.Collections.Generic;

namespace Selledor.Baseline.Risk
{
    class RestrictionDurationRandomGeneratorsFilter : ModelFilter
    {
        public override void Apply(Model projectModel)
        {
            IDictionary<Restriction, RandomGenerator> res2riskGen = new Dictionary<Restriction, RandomGenerator>();

            List<Restriction> restrictionList = new List<Restriction>();
            // Without a "restrictionList" property the loop sees an empty list, but an empty map
            // is still stored, so the key is present for later readers.
            if (projectModel.modelProperty.ContainsKey("restrictionList"))
            {
                restrictionList = (List<Restriction>)projectModel.modelProperty["restrictionList"];
            }

            foreach (Restriction res in restrictionList)
            {

               RandomGenerator generator = RandomGeneratorFactory.GetRandomGenerator(res.Percentiles);
                res2riskGen.Add(res, generator);
            }

            projectModel.modelProperty.Add("restrictionRandomGenerator", res2riskGen);
        }
    }
}
