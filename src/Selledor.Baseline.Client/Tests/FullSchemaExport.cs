/*
 * Builds one XML document that holds both a project plan and its configuration. An embedded
 * project schema literal is deserialized into a Schema. A configuration schema is read from a
 * fixed file and wrapped in an XMLBasedConfiguration. That configuration is serialized to
 * Windows-1252 text, and its bytes are stored on the Schema before the whole Schema is written to
 * a second fixed path. The class keeps no per-call state beyond its two string fields, so Serilize
 * works on any instance and returns nothing; its only visible result is the write handed to
 * Serialization.SerializeToFile, and any parse or I/O error reaches the caller as an exception.
 */
using System;
using System.Text;
using Selledor.Baseline;
using Selledor.Baseline.Configuration.XML.Schema;
using Selledor.Baseline.Configuration;
using Selledor.Baseline.XMLEntities;
using Selledor.Util;

namespace Selledor.Baseline.Client.Tests
{
	/// <summary>
	/// Holds two XML literals as fields and one method that combines a deserialized project schema
	/// with a configuration. The method reads the configuration from a file rather than from either
	/// literal. No instance state changes after construction, so repeated calls to Serilize do not
	/// affect each other through the object.
	/// </summary>
	public class FullSchemaExport
	{
		/// <summary>
		/// A complete project schema in XML. The root carries a read_only='false' flag and holds a
		/// project element and a metadata element, but no configuration element, because Serilize
		/// fills that part in after deserializing. The XML uses single-quoted attributes
		/// throughout, so the C# verbatim string needs no doubled double quotes. The project has
		/// one milestone, five relations, a working calendar that marks Saturday and Sunday as
		/// non-working, a wbs with four tasks (two nested in a summary), a bbs with one benefit,
		/// and empty probabilistic and conditional relationship lists.
		/// </summary>
		private string schemaXml =
			@"<?xml version='1.0'?>
<schema xmlns='http://resources.selledor.com/xml/BaselineSchema.xsd' xmlns:prj='http://resources.selledor.com/xml/ProjectEntities.xsd' xmlns:mtd='http://resources.selledor.com/xml/ProjectMetadata.xsd' xmlns:pfs='http://resources.selledor.com/xml/ProjectFileSystem.xsd' id='99ca0540-ba26-45f1-9725-fbee338aba70' read_only='false'>
  <project name='Cash flow, Project A' id='f67e1966-3f56-4c11-a474-4367cc83bc25' responsible='S-1-5-21-3324466965-1879414340-115836972'>
    <prj:start type='STATIC'>2006-12-04</prj:start>
    <prj:milestone id='5628e499-63d5-4753-894f-94ae88ce606b'>
      <prj:date type='STATIC'>2006-12-27</prj:date>
      <prj:name>Milestone</prj:name>
    </prj:milestone>
    <prj:relationships>
      <prj:relation id='71d24d69-e92b-4662-bd44-df1f95a57446' lag='0'>
        <prj:from type='LEAF'>
          <prj:target_id>d4d6c448-6f9f-480d-9bfb-13c1c9f08e5c</prj:target_id>
          <prj:anchor>1</prj:anchor>
        </prj:from>
        <prj:to type='LEAF'>
          <prj:target_id>6cce147b-73db-47d3-a5bf-e91cd0627b5e</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:to>
      </prj:relation>
      <prj:relation id='7c32ae28-dfed-486a-b4b7-f4ab96be67cf' lag='1'>
        <prj:from type='LEAF'>
          <prj:target_id>d4d6c448-6f9f-480d-9bfb-13c1c9f08e5c</prj:target_id>
          <prj:anchor>1</prj:anchor>
        </prj:from>
        <prj:to type='LEAF'>
          <prj:target_id>90dccfc4-d0a5-4f2b-8011-40935d48a506</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:to>
      </prj:relation>
      <prj:relation id='ff175d54-d07c-4661-afbd-f4a315478ca4' lag='0'>
        <prj:from type='LEAF'>
          <prj:target_id>6cce147b-73db-47d3-a5bf-e91cd0627b5e</prj:target_id>
          <prj:anchor>1</prj:anchor>
        </prj:from>
        <prj:to type='MILESTONE'>
          <prj:target_id>5628e499-63d5-4753-894f-94ae88ce606b</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:to>
      </prj:relation>
      <prj:relation id='ef45b4fc-657b-4570-8961-078cb0b9b838' lag='0'>
        <prj:from type='LEAF'>
          <prj:target_id>90dccfc4-d0a5-4f2b-8011-40935d48a506</prj:target_id>
          <prj:anchor>1</prj:anchor>
        </prj:from>
        <prj:to type='MILESTONE'>
          <prj:target_id>5628e499-63d5-4753-894f-94ae88ce606b</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:to>
      </prj:relation>
      <prj:relation id='6570b7d1-8153-45a9-bc1c-aa3008a8211c' lag='0'>
        <prj:from type='MILESTONE'>
          <prj:target_id>5628e499-63d5-4753-894f-94ae88ce606b</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:from>
        <prj:to type='LEAF'>
          <prj:target_id>2a99e102-cdb7-4a5c-a1db-a4dc9a853e05</prj:target_id>
          <prj:anchor>0</prj:anchor>
        </prj:to>
      </prj:relation>
    </prj:relationships>
    <prj:working_calendar>
      <prj:non_working_week_days>
        <prj:week_day>SATURDAY</prj:week_day>
        <prj:week_day>SUNDAY</prj:week_day>
      </prj:non_working_week_days>
    </prj:working_calendar>
    <prj:wbs name='Project A' id='844894ae-a794-4e60-a6f1-2c2efc8ae267' responsible='S-1-5-21-3324466965-1879414340-115836972-1118'>
      <prj:start type='STATIC'>2006-12-04</prj:start>
      <prj:task name='TaskA' id='d4d6c448-6f9f-480d-9bfb-13c1c9f08e5c' planned_cost='0' planned_duration='8' muted='false' fixed_cost='true' fixed_start='false' distribution='Normal_10_90' cost_muted='false' duration_muted='false' completed_weight='0' impact_risk='false' impact_risk_probability='1' responsible='S-1-5-21-3324466965-1879414340-115836972-1118'>
        <prj:start type='STATIC'>2006-12-04</prj:start>
        <prj:step name='start' end_position='0' cost_percent='0' />
        <prj:step name='finish' end_position='8' cost_percent='100' />
        <prj:cost worst='0' probable='0' best='0' />
        <prj:duration worst='10' probable='8' best='7' />
      </prj:task>
      <prj:task name='TaskD' id='2a99e102-cdb7-4a5c-a1db-a4dc9a853e05' planned_cost='0' planned_duration='8' muted='false' fixed_cost='true' fixed_start='false' distribution='Normal_10_90' cost_muted='false' duration_muted='false' completed_weight='0' impact_risk='false' impact_risk_probability='1' responsible='S-1-5-21-3324466965-1879414340-115836972-1118'>
        <prj:start type='STATIC'>2006-12-27</prj:start>
        <prj:step name='start' end_position='0' cost_percent='0' />
        <prj:step name='finish' end_position='8' cost_percent='100' />
        <prj:cost worst='0' probable='0' best='0' />
        <prj:duration worst='10' probable='8' best='4' />
      </prj:task>
      <prj:summary name='Summary' id='fa05fc68-1e90-4af4-b5df-3c9b53699845'>
        <prj:start type='STATIC'>2006-12-14</prj:start>
        <prj:task name='TaskB' id='6cce147b-73db-47d3-a5bf-e91cd0627b5e' planned_cost='0' planned_duration='8' muted='false' fixed_cost='true' fixed_start='false' distribution='Normal_10_90' cost_muted='false' duration_muted='false' completed_weight='0' impact_risk='false' impact_risk_probability='1' responsible='S-1-5-21-3324466965-1879414340-115836972-1118'>
          <prj:start type='STATIC'>2006-12-14</prj:start>
          <prj:step name='start' end_position='0' cost_percent='0' />
          <prj:step name='finish' end_position='8' cost_percent='100' />
          <prj:cost worst='0' probable='0' best='0' />
          <prj:duration worst='11' probable='8' best='7' />
        </prj:task>
        <prj:task name='TaskC' id='90dccfc4-d0a5-4f2b-8011-40935d48a506' planned_cost='0' planned_duration='8' muted='false' fixed_cost='true' fixed_start='false' distribution='Normal_10_90' cost_muted='false' duration_muted='false' completed_weight='0' impact_risk='false' impact_risk_probability='1' responsible='S-1-5-21-3324466965-1879414340-115836972-1118'>
          <prj:start type='STATIC'>2006-12-15</prj:start>
          <prj:step name='start' end_position='0' cost_percent='0' />
          <prj:step name='finish' end_position='8' cost_percent='100' />
          <prj:cost worst='0' probable='0' best='0' />
          <prj:duration worst='8' probable='8' best='8' />
        </prj:task>
      </prj:summary>
    </prj:wbs>
    <prj:bbs name='my benefits' id='bd6c488f-edce-40e9-a0e6-2a20fa8fe8b6'>
      <prj:start type='STATIC'>2006-12-04</prj:start>
      <prj:benefit name='a benefit' id='8dd8e62b-50ab-4c91-8da4-8758515ba6b9' planned_cost='0' planned_duration='130' muted='false' fixed_cost='false' fixed_start='false' distribution='Normal_10_90' gain_muted='false'>
        <prj:start type='STATIC'>2006-12-04</prj:start>
        <prj:step name='start' end_position='0' cost_percent='0' />
        <prj:step name='finish' end_position='130' cost_percent='100' />
        <prj:gain worst='0' probable='0' best='0' />
      </prj:benefit>
    </prj:bbs>
    <prj:probabilistic_relationships />
    <prj:conditional_relationships />
  </project>
  <metadata>
    <mtd:milestones_parent>
      <mtd:milestone milestone_id='5628e499-63d5-4753-894f-94ae88ce606b' parent_entity_id='90dccfc4-d0a5-4f2b-8011-40935d48a506' parent_entity_type='Task' />
    </mtd:milestones_parent>
    <mtd:entities_metadata>
      <mtd:leaf_metadata entity_id='d4d6c448-6f9f-480d-9bfb-13c1c9f08e5c' />
      <mtd:leaf_metadata entity_id='6cce147b-73db-47d3-a5bf-e91cd0627b5e' />
      <mtd:leaf_metadata entity_id='90dccfc4-d0a5-4f2b-8011-40935d48a506' />
      <mtd:leaf_metadata entity_id='2a99e102-cdb7-4a5c-a1db-a4dc9a853e05' />
      <mtd:leaf_metadata entity_id='8dd8e62b-50ab-4c91-8da4-8758515ba6b9' />
      <mtd:summary_metadata entity_id='fa05fc68-1e90-4af4-b5df-3c9b53699845' folded='false'>
        <mtd:children>
          <mtd:child type='Task' id='6cce147b-73db-47d3-a5bf-e91cd0627b5e' />
          <mtd:child type='Task' id='90dccfc4-d0a5-4f2b-8011-40935d48a506' />
        </mtd:children>
      </mtd:summary_metadata>
      <mtd:summary_metadata entity_id='844894ae-a794-4e60-a6f1-2c2efc8ae267' folded='false'>
        <mtd:children>
          <mtd:child type='Task' id='d4d6c448-6f9f-480d-9bfb-13c1c9f08e5c' />
          <mtd:child type='Summary' id='fa05fc68-1e90-4af4-b5df-3c9b53699845' />
          <mtd:child type='Task' id='2a99e102-cdb7-4a5c-a1db-a4dc9a853e05' />
        </mtd:children>
      </mtd:summary_metadata>
      <mtd:summary_metadata entity_id='bd6c488f-edce-40e9-a0e6-2a20fa8fe8b6' folded='false'>
        <mtd:children>
          <mtd:child type='Benefit' id='8dd8e62b-50ab-4c91-8da4-8758515ba6b9' />
        </mtd:children>
      </mtd:summary_metadata>
    </mtd:entities_metadata>
    <mtd:project_metadata>
      <mtd:fix_probable_and_planned>true</mtd:fix_probable_and_planned>
    </mtd:project_metadata>
  </metadata>
</schema>";

		/// <summary>
		/// A full configuration schema literal with a root named Baseline. It nests items whose
		/// xsi:type picks Section or Attribute, and each Attribute declares a type (bool, long,
		/// double or enum) and a default. For example, ReportProcessInterval defaults to 10 with
		/// min 10, max 600 and step 10, which gives 60 allowed values: 10, 20 and so on up to 600.
		/// EstimationRiskPercentil allows 0.01 to 0.99 in steps of 0.01 with two decimal places.
		/// Values placed inside XML comments, such as Reschedule under OnAnnouncedDelay, are not
		/// part of the enum_values an XML parser returns.
		/// </summary>
		private string confSchema =
			@"<?xml version='1.0'?>
<configuration_schema xmlns='http://resources.selledor.com/xml/ConfigurationSchema.xsd' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>
  <context>BaselinePortfolioConfiguraion</context>
  <version>1.0</version>
  <root name='Baseline'>
    <items>
      <item xsi:type='Section' name='Tracking'>
        <description>
          <locale languaje='es_ES' default='false'>
            <title>Seguimiento de Proyectos</title>
            <desc>
              En esta sección encontrará las opciones relacionadas con el seguimiento de proyectos.
            </desc>
          </locale>
          <locale languaje='en_US' default='true'>
            <title>Project Tracking</title>
            <desc>
              In this section it will find the options related to the project tracking
            </desc>
          </locale>
        </description>
        <items>
          <item xsi:type='Attribute' name='Enabled' type='bool' default='false'>
            <description>
              <locale languaje='es_ES' default='false'>
                <title>Habilitar las funciones de seguimiento</title>
                <desc>
                  Permite habilitar y deshabilitar las funciones de seguimiento para el proyecto o
                  portfolio. Si estas opciones se encuentran habilitadas los usuarios responsables
                  de las tareas serán interrogados periódicamente por el estado de avance de las mismas.
                </desc>
              </locale>
              <locale languaje='en_US' default='true'>
                <title>Enable the tracking functions</title>
                <desc>
                  It allows to qualify and to deshabilitar the functions of pursuit for the project or portfolio. If these options are qualified the users responsible for the tasks they will be interrogated periodically by the state of advance of the same ones.
                </desc>
              </locale>
            </description>
          </item>
          <item xsi:type='Attribute' name='EventRaisingMode' default='Hourly' type='enum'>
            <enum_values>
              <value>Weekly</value>
              <value>Daily</value>
              <value>Hourly</value>
            </enum_values>
          </item>
          <item xsi:type='Attribute' name='WeeklyRaisingDay' default='Mondy' type='enum'>
            <enum_values>
              <value>Mondy</value>
              <value>Tuesday</value>
              <value>Wednesday</value>
              <value>Thursday</value>
              <value>Friday</value>
              <value>Saturday</value>
              <value>Sunday</value>
            </enum_values>
          </item>
          <item xsi:type='Attribute' name='ReportProcessInterval' default='10' type='long'>
            <validations>
              <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='600' min='10' step='10' />
            </validations>
          </item>
          <item xsi:type='Section' name='Behavior'>
            <description>
              <locale languaje='es_ES' default='false'>
                <title>Comportamiento</title>
                <desc>
                  Desde esta sección se puede dirijir el comportamiento del sistema de seguimiento.
                </desc>
              </locale>
              <locale languaje='en_US' default='true'>
                <title>Behavior</title>
                <desc>
                  From this section the behavior of the pursuit system can be controlled
                </desc>
              </locale>
            </description>
            <items>
              <item xsi:type='Attribute' name='UnattendedDelayThreshold' default='2' type='long'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Umbral para retardo por desatención.</title>
                    <desc>
                      Este parámetro controla cuanto tiempo debe pasar antes que una tarea que se
                      encuentra 'Pendiente' y no ha sido atendida por el usuario pasa a estar
                      'Desatendida'.
                    </desc>
                  </locale>
                  <locale languaje='en_US' default='false'>
                    <title>Unattended delay threshold.</title>
                    <desc>
                      This parameter controls how long must happen before a task that in “Pending” state and has not been taken care of by the user happens to be “Unattended”.
                    </desc>
                  </locale>
                </description>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='1' step='1' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='UnattendedProgressThreshold' default='2' type='long'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Umbral para retardo por desatención de una tarea en progreso.</title>
                    <desc>
                      Este parámetro controla cuánto tiempo debe transcurrir antes que una tarea
                      que se encuentra 'En Progreso' y el usuario no ha respondido al último
                      requerimiento de información de avance por parte del sistema sea conciderada
                      como 'Desatendida'.
                    </desc>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>'In Progress' to 'Unattended' threshold.</title>
                    <desc>
                      This parameter controls how long must pass before a task in state “In Progress” changes to “unattended” when the user has not responded to the last requirement of advance information.
                    </desc>
                  </locale>
                </description>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='1' step='1' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='ReportUnattendedTasks' default='false' type='bool'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Reportar tareas desatendidas</title>
                    <desc>
                      Si el valor de este parámetro es 'Verdadero', cada vez que una tarea es marcada como 'Desatendida' el sistema enviará una notificación al usuario responsable del summary que contiene a la tarea en cuestión. Estas irán subiendo en el WBS del proyecto por cada día de retraso en el reporte.
                    </desc>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>Reportar tareas desatendidas</title>
                    <desc>
                      If the value of this parameter is “True”, whenever a task is marked as “Unattended” the system will send a notification to the user responsible for summary that contains to this task. These will be raising in the WBS of the project by every day of delay in the report.
                    </desc>
                  </locale>
                </description>
              </item>
              <item xsi:type='Attribute' name='OnPrematureStart' default='None' type='enum'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Iinicio prematura de una tarea</title>
                    <desc>
                      Permite indicar cómo se debe ajustar el schedule del proyecto cuando se
                      inicia una tarea en estado 'Futura'.
                    </desc>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>Prematura Start</title>
                    <desc>
                      Controls how the project's schedule is modified to handle premature starts.
                    </desc>
                  </locale>
                </description>
                <enum_values>
                  <value>None</value>
                  <!-- <value>Reschedule</value> -->
                </enum_values>
              </item>
              <item xsi:type='Attribute' name='OnAnnouncedDelay' default='AdjustRiskBPW' type='enum'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Acción a tomar ante un retraso anunciado</title>
                    <desc>
                      Maneja cómo se ajusta la agenda del proyecto cuando un usuairo anuncia explícitamente
                      que una de sus tareas se encuentra demorada.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='Reschedule' title='Ajustar Agenda'>
                        Ajusta la agenda del proyecto para que el inicio planeado de la tarea coincida con
                        la nueva fecha de inicio.
                      </option>
                      -->
                      <option name='AdjustRiskBPW' title='Ajustar Riesgo'>
                        Suma a los tres valores de riesgo de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='AdjustRiskPW' title='Ajustar P y W'>
                        Suma a los valores de riesgo Probable y Worst de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='AdjustRiskW' title='Ajustar W'>
                        Suma al valor de riesgo Worst de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='None' title='Nada'>
                        No modifica la agenda del proyecto.
                      </option>
                    </enum_options>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>Announced delay</title>
                    <desc>
                      Controls how the project's schelude is modified when an Announced delay occurs.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='Reschedule' title='Ajustar Agenda'>
                        Ajusta la agenda del proyecto para que el inicio planeado de la tarea coincida con
                        la nueva fecha de inicio.
                      </option>
                      -->
                      <option name='AdjustRiskBPW' title='Adjust Riesgo'>
                        Add the three values of risk of the task the amount of days of delay.
                      </option>
                      <option name='AdjustRiskPW' title='Adjust P and W'>
                        Add to the Probable and Worst values of risk of the task the amount of days of delay
                      </option>
                      <option name='AdjustRiskW' title='Adjust W'>
                        Add to the Worst value of risk of the task the amount of days of delay
                      </option>
                      <option name='None' title='None'>
                        Don't alter the project.
                      </option>
                    </enum_options>
                  </locale>
                </description>
                <enum_values>
                  <!-- <value>Reschedule</value> -->
                  <value>AdjustRiskBPW</value>
                  <value>AdjustRiskPW</value>
                  <value>AdjustRiskW</value>
                  <value>None</value>
                </enum_values>
              </item>
              <item xsi:type='Attribute' name='OnUnattendedDelay' default='AdjustRiskW' type='enum'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Acción a tomar ante un retraso no anunciado</title>
                    <desc>
                      Maneja cómo se ajusta la agenda del proyecto cuando un no brinda información sobre el
                      estado de avance de una tarea.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='Reschedule' title='Ajustar Agenda'>
                        Ajusta la agenda del proyecto para que el inicio planeado de la tarea coincida con
                        la nueva fecha de inicio.
                      </option>
                      -->
                      <option name='AdjustRiskBPW' title='Ajustar Riesgo'>
                        Suma a los tres valores de riesgo de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='AdjustRiskPW' title='Ajustar P y W'>
                        Suma a los valores de riesgo Probable y Worst de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='AdjustRiskW' title='Ajustar W'>
                        Suma al valor de riesgo Worst de la tarea la cantidad de días de retarso.
                      </option>
                      <option name='None' title='Nada'>
                        No modifica la agenda del proyecto.
                      </option>
                    </enum_options>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>Unattended Delaye</title>
                    <desc>
                      Controls how the project's schelude is modified when an Unattended Delay occurs.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='Reschedule' title='Ajustar Agenda'>
                        Ajusta la agenda del proyecto para que el inicio planeado de la tarea coincida con
                        la nueva fecha de inicio.
                      </option>
                      -->
                      <option name='AdjustRiskBPW' title='Adjust Riesgo'>
                        Add the three values of risk of the task the amount of days of delay.
                      </option>
                      <option name='AdjustRiskPW' title='Adjust P and W'>
                        Add to the Probable and Worst values of risk of the task the amount of days of delay
                      </option>
                      <option name='AdjustRiskW' title='Adjust W'>
                        Add to the Worst value of risk of the task the amount of days of delay
                      </option>
                      <option name='None' title='None'>
                        Don't alter the project.
                      </option>
                    </enum_options>
                  </locale>
                </description>
                <enum_values>
                  <!-- <value>Reschedule</value> -->
                  <value>AdjustRiskBPW</value>
                  <value>AdjustRiskPW</value>
                  <value>AdjustRiskW</value>
                  <value>None</value>
                </enum_values>
              </item>
              <item xsi:type='Attribute' name='OnNewEstimation' default='AdjustRisk' type='enum'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Acción a tomar ante un ajuste en los valores de riesgo</title>
                    <desc>
                      Controla como se ajusta la agenda del proyecto cuando un usuario informa
                      al sistem tres nuevas fechas estimadas para la finalización del proyecto.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='AdjustPlannedValue' title='Ajustar fecha planeada'>
                        Modifica la fecha planeada de finalización de la tarea afectada para que coincida con la
                        fecha del campo Mosrt Probable Case, lo cual producirá un reschedule del proyecto. Por
                        otra parte, los valores de riesgo se ajustan para que coincidan con los valores ingresados.
                      </option>
                      -->
                      <option name='AdjustRisk' title='Ajustar Riesgo'>
                        Ajustar los valores de riesgo de la tarea para coincidan con los valores ingresados.
                      </option>
                      <option name='None' title='Nada'>
                        No se modifica la agenda.
                      </option>
                    </enum_options>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>New risk estimation</title>
                    <desc>
                      This parameter controls how the project's schedule is affected when a new task's risk estimation
                      is provided by a user.
                    </desc>
                    <enum_options>
                      <!--
                      <option name='AdjustPlannedValue' title='Ajustar fecha planeada'>
                        It modifies the planned date of conclusion of the affected task so that it agrees with the date of the field Probable Most CASE, which will produce reschedule of the project. On the other hand, the values of risk adjust so that they agree with the entered values.
                      </option>
                      -->
                      <option name='AdjustRisk' title='Adjust risk'>
                        Ajustar los valores de riesgo de la tarea para coincidan con los valores ingresados.
                      </option>
                      <option name='None' title='None'>
                        No se modifica la agenda.
                      </option>
                    </enum_options>
                  </locale>
                </description>
                <enum_values>
                  <!-- <value>AdjustPlannedValue</value> -->
                  <value>AdjustRisk</value>
                  <value>None</value>
                </enum_values>
              </item>
              <item xsi:type='Attribute' name='OnUnnatendedInProgress' default='AdjustRiskW' type='enum'>
                <enum_values>
                  <value>Reschedule</value>
                  <value>AdjustRiskBPW</value>
                  <value>AdjustRiskPW</value>
                  <value>AdjustRiskW</value>
                  <value>None</value>
                </enum_values>
              </item>
              <item xsi:type='Attribute' name='OnFinish' default='AdjustRisk' type='enum'>
                <enum_values>
                  <value>Reschedule</value>
                  <value>AdjustRisk</value>
                  <value>None</value>
                </enum_values>
              </item>
              <!--
              <item xsi:type='Attribute' name='OnMuttedTasks' default='Ignore' type ='enum'>
                <description>
                  <locale languaje='es_ES'>
                    <title>Tareas en Mute</title>
                    <desc>
                      Indica como se debe comportar el sistema cuando se cumplen las condiciones para que una tarea
                      que esta marcada como 'muted' pase de Futura a Pendiente.
                    </desc>
                    <enum_options>
                      <option name='Ignore' title='Ignorar'>
                        Ignora la tarea marcandola como finalizada.
                      </option>
                      <option name='Demute' title='Quitar mute'>
                        Quita la marca de mute de la tarea y la pasa a estado 'Pendiente'.
                      </option>
                      <option name='Ask' title='Consultar'>
                        Consulta al usuario responsable sobre qué hacer con la tarea.
                      </option>
                    </enum_options>
                  </locale>
                  <locale languaje='en_US'>
                    <title>Mutehd Tasks</title>
                    <desc>
                      Indicates the system's behavior when a task marked as future can change from
                      'Future' to 'Pending'.
                    </desc>
                    <enum_options>
                      <option name='Ignore' title='Ignore'>
                        The task is ignored and marked as 'Finished'.
                      </option>
                      <option name='Demute' title='Demute'>
                        The task is demuted and marked as 'Pending'
                      </option>
                      <option name='Ask' title='Ask'>
                        Ask the responsible user about how to proceed.
                      </option>
                    </enum_options>
                  </locale>
                </description>
                <enum_values>
                  <value>Ignore</value>
                  <value>Demute</value>
                  <value>Ask</value>
                </enum_values>
              </item>
              -->
              <item xsi:type='Section' name='PeriodicReport'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Periodicidad de los reportes de avance</title>
                    <desc>
                      Los atributos contenidos en esta sección definen qué días de la semana se generarán los
                      pedidos de reportes de avance.
                    </desc>
                  </locale>
                  <locale languaje='en_US' default='true'>
                    <title>Progress reports days</title>
                    <desc>
                      The attributes contained in this section define what days of the week the requests of progress reports will be generated and sent to the users.
                    </desc>
                  </locale>
                </description>
                <items>
                  <item xsi:type='Attribute' name='Monday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Lunes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Monday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Tuesday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Martes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Tuesday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Wednesday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Miercoles</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Wednesday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Thursday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Jueves</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Thursday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Friday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Viernes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Friday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Saturday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Sábado</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Saturday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Sunday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES' default='false'>
                        <title>Domingo</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Sunday</title>
                      </locale>
                    </description>
                  </item>
                </items>
              </item>
            </items>
          </item>
          <item xsi:type='Section' name='EarnedValue'>
            <items>
              <item xsi:type='Attribute' name='TraceWorkingHours' default='false' type='bool' />
              <item xsi:type='Attribute' name='HoursByWorkingDay' default='8' type='long'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='24' min='1' step='1' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='EvEstimationMethod' default='WeightedStep' type='enum'>
                <enum_values>
                  <value>Percentaje</value>
                  <value>FixedFormula</value>
                  <value>TimeBased</value>
                  <value>WeightedStep</value>
                </enum_values>
              </item>
              <!--
              <item xsi:type='Attribute' name='AcEstimationMethod' default='' type='enum'>
                <enum_values>
                  <value></value>
                </enum_values>
              </item>
              -->
              <item xsi:type='Attribute' name='UserResourceBasedAC' type='bool' default='false' />
              <item xsi:type='Attribute' name='FixedFormulaInProgressTaskValue' type='long' default='30'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='99' min='1' step='1' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='EstimationRiskPercentil' type='double' default='0.9'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='2' max='0.99' min='0.01' step='0.01' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='ReopenedTaskEv' type='double' default='0.85'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='2' max='1' min='0' step='0.01' />
                </validations>
              </item>
            </items>
          </item>
          <item xsi:type='Section' name='Options'>
            <items>
              <item xsi:type='Attribute' name='AllowDelayedStart' default='true' type='bool' />
              <item xsi:type='Attribute' name='MaximumTaskDelay' default='2' type='long'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='0' step='1' />
                </validations>
              </item>
              <item xsi:type='Attribute' name='AllowPrematureStart' default='false' type='bool' />
              <item xsi:type='Attribute' name='AllowDelayedFinish' default='true' type='bool' />
              <item xsi:type='Attribute' name='AllowFutureFinish' default='true' type='bool' />
              <item xsi:type='Attribute' name='AllowNonStartedFinish' default='true' type='bool' />
              <item xsi:type='Attribute' name='AllowReopenTasks' default='true' type='bool' />
            </items>
          </item>
          <item xsi:type='Section' name='Documents'>
            <description>
              <locale languaje='es_ES' default='false'>
                <title>Documentación</title>
                <desc>
                  Desde esta sección se puede configurar qué documentación debe generarse
                  durante el desarrollo de un proyecto.
                </desc>
              </locale>
            </description>
            <items>
              <item xsi:type='Attribute' name='DelaytReasons' default='false' type='bool'>
                <description>
                  <locale languaje='es_ES' default='false'>
                    <title>Causas de retasos</title>
                    <desc>
                      Si el valor de este parámetro es 'verdadero', cada vez que se informe sobre
                      el retraso de una tarea, el usuario deberá completar un documento.
                    </desc>
                  </locale>
                </description>
              </item>
            </items>
          </item>
          <item xsi:type='Section' name='AutoRevisions'>
            <items>
              <item xsi:type='Attribute' name='Enabled' type='bool' default='true' />
              <item xsi:type='Attribute' name='OnStepFinalization' type='bool' default='false' />
              <item xsi:type='Attribute' name='OnTaskFinalization' type='bool' default='false' />
              <item xsi:type='Attribute' name='OnMilestoneFinalization' type='bool' default='false' />
              <!--
              <item xsi:type='Attribute' name='OnSummaryFinalization' type='bool' default='false'/>
              -->
              <item xsi:type='Attribute' name='Interval' type='long' default='0'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' max='365' min='0' decimalPlaces='0' step='1' />
                </validations>
              </item>
            </items>
          </item>
        </items>
      </item>
    </items>
  </root>
</configuration_schema>
";

		/// <summary>
		/// Does nothing. Both XML strings are already set by their field initializers before this
		/// body runs, so a new instance is ready for Serilize at once.
		/// </summary>
		public FullSchemaExport()
		{
		}

		/// <summary>
		/// Runs four steps that must stay in this order. First it deserializes the embedded project
		/// schema. Next it loads and wraps the configuration. Then it attaches the serialized
		/// configuration bytes to the schema. Last it writes the schema to disk. If the write moved
		/// before the assignment, the file would lack the configuration. There is no try/catch, so
		/// a malformed literal, a missing input file or a failed write stops the method with an
		/// exception and writes nothing after that point.
		/// </summary>
		public void Serilize()
		{
			// Turns schemaXml into a Schema object, which is the value later written out. In the
			// literal, TaskA links to TaskB with lag 0 and to TaskC with lag 1. TaskB and TaskC
			// both link into the milestone, and the milestone links to TaskD. Every task has
			// planned_duration 8 and a finish step at end_position 8. Their worst/probable/best
			// durations are 10/8/7, 11/8/7, 8/8/8 and 10/8/4, so in each case best is at most
			// probable and probable is at most worst.
			Schema original = Serialization.DeserializeFromString<Schema>(this.schemaXml);
			// Loads the configuration schema from an absolute path on the local disk, not from the
			// confSchema field. The file must exist and deserialize as a ConfigurationSchema.
			// Otherwise the exception ends the method before anything is written, because no later
			// step runs.
			ConfigurationSchema cs0 = Serialization.DeserializeFromFile<ConfigurationSchema>(@"C:\Mis Documentos\Mis proyectos .NET\BaselineEnterprise\BaselineEnterprise\Selledor.Baseline\BaselineConfigurationSchema.xml");
			// Wraps the loaded ConfigurationSchema in an XMLBasedConfiguration. This wrapper, not
			// the raw schema cs0, is the object serialized in the next step, so whatever form
			// XMLBasedConfiguration gives its serialized output is what ends up stored in the
			// project file.
			XMLBasedConfiguration cs1 = new XMLBasedConfiguration(cs0);
			// Serializes the configuration to a string using Windows-1252, then encodes that same
			// string back to bytes with the same code page, and assigns the bytes to the schema's
			// configuration member. Using one encoding for both steps keeps any encoding declared
			// in the text consistent with the actual bytes. Accented Spanish characters such as
			// the ó in sección exist in Windows-1252 and survive the round trip. Characters
			// outside that code page are replaced by the encoder's default fallback rather than
			// raising an error.
			original.configuration = Encoding.GetEncoding("Windows-1252").GetBytes(Serialization.SerializeToString(cs1, Encoding.GetEncoding("Windows-1252")));
			// Writes the whole Schema, now carrying the configuration bytes, to a fixed file under
			// a temp folder. This is the method's only output: nothing is returned, and the Schema
			// object is local, so it is discarded once this call completes.
			Serialization.SerializeToFile(original, @"c:\temp\project+config.xml");
		}
	}
}
