using System.Data.SqlTypes;
using Selledor.Baseline.XMLEntities;
using Selledor.Util;

namespace Selledor.Baseline.DAO
{
    /// <summary>
    /// Turns the XML column of a Repository row back into the project schema or update it holds.
    /// </summary>
    public static class DAOHelper
    {
        public static Schema CreateSchemaInstance(SqlXml xmlDoc)
        {
            return Serialization.DeserializeFromString<Schema>(xmlDoc.Value);
        }

        public static Update CreateUpdateInstance(SqlXml xmlDoc)
        {
            return Serialization.DeserializeFromString<Update>(xmlDoc.Value);
        }
    }
}
