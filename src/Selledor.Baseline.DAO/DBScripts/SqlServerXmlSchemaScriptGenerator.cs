/*
 * Generates a SQL Server script that rebuilds one XML schema collection from a fixed list of XSD
 * files and writes it to a .sql file. The first XSD's text goes into a CREATE statement and each
 * later one into an ALTER ... ADD statement, in array order. The combined statements then fill a
 * template that drops any existing collection and wraps everything in one transaction.
 */
using System.Text;
using System.IO;

namespace Selledor.Baseline.DAO.DBScripts
{
    class SqlServerXmlSchemaScriptGenerator
    {
        /// <summary>
        /// {0} receives every CREATE and ADD statement; dropping the old collection first lets the
        /// CREATE succeed when one already exists.
        /// </summary>
        private string mainScriptTemplate = @"-- USE [BaselineEE]
-- GO

BEGIN TRANSACTION  -- MAIN TRANSACTION

IF  EXISTS (SELECT * FROM sys.xml_schema_collections c, sys.schemas s WHERE c.schema_id = s.schema_id AND (quotename(s.name) + '.' + quotename(c.name)) = N'[dbo].[baselineSchemas]')
DROP XML SCHEMA COLLECTION  [dbo].[baselineSchemas]

{0}

COMMIT";

        /// <summary>
        /// {0} is the XSD file name, written as a SQL comment; {1} is the schema text, placed as-is
        /// inside a single-quoted literal.
        /// </summary>
        private string createScriptTemplate = @"
-- {0}
CREATE XML SCHEMA COLLECTION [dbo].[baselineSchemas] AS
'{1}'
";

        private string addScriptTemplate = @"-- {0}
ALTER XML SCHEMA COLLECTION [dbo].[baselineSchemas] ADD
'{1}'
";

        private void GenerateSchemasScript()
        {
            // These relative paths resolve against the process's current directory.
            string scriptFilePath = @"..\..\DBScripts\SqlServerXMLSchemaCreation.sql";
            string[] schemaFiles = {
		        @"..\..\..\Selledor.Baseline.Parsers\XMLParser\ProjectFileSystem.xsd",
		        @"..\..\..\Selledor.Baseline.Parsers\XMLParser\ProjectEntities.xsd",
		        @"..\..\..\Selledor.Baseline.Parsers\XMLParser\ProjectMetadata.xsd",
		        @"..\..\..\Selledor.Baseline.Parsers\XMLParser\BaselineSchema.xsd",
		        @"..\..\..\Selledor.Baseline.Parsers\XMLParser\BaselineUpdate.xsd",
		        @"..\..\..\Selledor.Baseline.Portfolio\xsd\Portfolio.xsd"
            };

            StringBuilder schemaScriptBuilder = new StringBuilder();

            // The collection has to be created from the first file before the loop can add the
            // other five to it.
            schemaScriptBuilder.AppendLine(string.Format(createScriptTemplate, Path.GetFileName(schemaFiles[0]), File.ReadAllText(schemaFiles[0])));

            for (int i = 1; i < schemaFiles.Length; i++)
            {
                schemaScriptBuilder.AppendLine(string.Format(addScriptTemplate, Path.GetFileName(schemaFiles[i]), File.ReadAllText(schemaFiles[i])));
            }

            File.WriteAllText(scriptFilePath, string.Format(mainScriptTemplate, schemaScriptBuilder).ToString());
        }
    }
}
