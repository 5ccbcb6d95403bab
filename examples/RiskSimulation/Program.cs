// Does what the COM host of the risk client does: creates a simulator for a project file, starts a
// time, cost or cashflow simulation, polls until it finishes and writes the result XML.
//   RiskSimulation <project.xml> <montecarlo|lichtenberg> <time|cost|cashflow>[,...] [config.xml] [--remote]
using System;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Threading;
using Selledor.Baseline.Client;
using Selledor.Baseline.Risk.Result;
using Selledor.Util;

public static class Program
{
    public static int Main(string[] args)
    {
        bool remote = args.Contains("--remote");
        string[] files = args.Where(a => a != "--remote").ToArray();
        if (files.Length < 3)
        {
            Console.Error.WriteLine("usage: RiskSimulation <project.xml> <montecarlo|lichtenberg> <time|cost|cashflow>[,...] [config.xml] [--remote]");
            return 2;
        }
        string project = File.ReadAllText(files[0]);
        SimulationType type = (SimulationType)Enum.Parse(typeof(SimulationType), files[1], true);
        string config = files.Length > 3 ? File.ReadAllText(files[3]) : string.Empty;

        NativeRiskClient client;
        if (remote)
        {
            ChannelServices.RegisterChannel(new HttpClientChannel(), false);
            client = new NativeRemoteRiskClient();
        }
        else
        {
            client = new NativeLocalRiskClient();
        }
        // Several kinds, comma separated, are simulated one after the other and written as one
        // result_collection, which holds a time, a cost and a cashflow result side by side.
        ResultCollection collection = new ResultCollection();
        foreach (string kind in files[2].ToLowerInvariant().Split(','))
        {
            client.CreateSimulator(project, type, config);
            switch (kind)
            {
                case "cost": client.StartCostSimulation(); break;
                case "cashflow": client.StartCashflowSimulation(); break;
                default: client.StartTimeSimulation(); break;
            }

            string result = string.Empty;
            while (!result.Contains("finished=\"true\""))
            {
                Thread.Sleep(100);
                if (client.NewResultAvailable())
                {
                    result = client.GetResult();
                }
            }
            client.ReleaseSimulator();
            ResultCollection part = Serialization.DeserializeFromString<ResultCollection>(result);
            collection.time_risk_result = part.time_risk_result ?? collection.time_risk_result;
            collection.cost_risk_result = part.cost_risk_result ?? collection.cost_risk_result;
            collection.cashflow_risk_result = part.cashflow_risk_result ?? collection.cashflow_risk_result;
        }
        Console.WriteLine(Serialization.SerializeToString(collection));
        return 0;
    }
}
