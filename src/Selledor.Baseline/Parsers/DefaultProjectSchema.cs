/*
 * Loads an XML project template embedded in this assembly's manifest resources and deserializes it
 * into a Schema, reading the resource again on each call.
 */
using Selledor.Baseline.XMLEntities;
using Selledor.Utils;
using System.IO;
using System.Reflection;

namespace Selledor.Baseline.Parsers
{
	public class DefaultProjectSchema
	{
		public static Schema EmptyProjectTemplate()
		{
			string fullResourceName = "Selledor.Baseline.Parsers.Resources.emptyProjectTemplate.xml";
			StreamReader stream = new StreamReader(
				Assembly.GetAssembly(typeof(DefaultProjectSchema))
				.GetManifestResourceStream(fullResourceName));
			return Util.Serialization.DeserializeFromStream<Schema>(stream);
		}
	}
}
