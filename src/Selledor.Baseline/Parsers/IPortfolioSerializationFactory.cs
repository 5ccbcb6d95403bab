using Selledor.Baseline.Parsers.XMLExport;

namespace Selledor.Baseline.Parsers
{
	/// <summary>
	/// Makes the serializers and deserializers of the project and portfolio XML.
	/// </summary>
	public interface IPortfolioSerializationFactory
	{
		PortfolioSerializer NewSerializer();
		PortfolioDeserializer NewDeserializer();
	}
}
