/*
 * Holds a hand-written configuration schema as an XML string and writes it into a database table,
 * plus a small console check of character encoding. CreateContext builds a connection source with
 * a single connection string and takes a SQL connection from it. It then inserts one row into the
 * configurationcontext table whose second value is the xml field, which no code here ever changes.
 * TestEncoding shares no state with it and only prints a sample string before and after a round
 * trip through the default encoding. Neither method returns a value or asserts anything, so
 * results show up only as the inserted row or as console output.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;

namespace Selledor.Baseline.Configuration.Tests
{
    /// <summary>
    /// Has no constructor logic and its only state is the schema text, so any instance can run
    /// either method in any order.
    /// </summary>
    public class InsertBaseConfigurationContext
    {
        /// <summary>
        /// A root named Baseline holds items, each either a Section with nested items or an
        /// Attribute with a name, a type (bool, long, double or enum) and a default written as
        /// text. Enum attributes list allowed values under enum_values. Numeric ones may add a
        /// NumericMinMaxValidation: ReportProcessInterval allows 10 to 600 in steps of 10 with no
        /// decimals, and EstimationRiskPercentil allows 0.01 to 0.99 in steps of 0.01 with two
        /// decimals. Descriptions give one locale per languaje code, optionally marked
        /// default='true'. Content inside XML comments is not part of the parsed tree, and the
        /// utf-16 declaration matches the UTF-16 text of a .NET string.
        /// </summary>
        private string xml = @"<?xml version='1.0' encoding='utf-16' ?>
<configuration_schema xmlns='http://resources.selledor.com/xml/ConfigurationSchema.xsd' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance'>
  <context>BaselinePortfolioConfiguraion</context>
  <version>1.0</version>
  <root name='Baseline'>
    <items>
      <item xsi:type='Section' name='Tracking'>
        <description>
          <locale languaje='es_ES'>
            <title>Seguimiento de Proyectos</title>
            <desc>
              En esta sección encontrará las opciones relacionadas con el seguimiento de proyectos.
            </desc>
          </locale>
          <locale languaje='en_US' default ='true'>
            <title>Project Tracking</title>
            <desc>
              In this section it will find the options related to the project tracking
            </desc>
          </locale>
        </description>
        <items>
          <item xsi:type='Attribute'  name='Enabled' type='bool' default='false'>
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
          <item xsi:type='Attribute' name='EventRaisingMode' default='Daily' type='enum'>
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
              <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='600' min='10' step='10'/>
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
                  <locale languaje='es_ES'>
                    <title>Umbral para retardo por desatención.</title>
                    <desc>
                      Este parámetro controla cuanto tiempo debe pasar antes que una tarea que se
                      encuentra 'Pendiente' y no ha sido atendida por el usuario pasa a estar
                      'Desatendida'.
                    </desc>
                  </locale>
                  <locale languaje='en_US'>
                    <title>Unattended delay threshold.</title>
                    <desc>
                      This parameter controls how long must happen before a task that in “Pending” state and has not been taken care of by the user happens to be “Unattended”.
                    </desc>
                  </locale>
                </description>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='1' step='1'/>
                </validations>
              </item>
              <item xsi:type='Attribute' name='UnattendedProgressThreshold' default='2' type='long'>
                <description>
                  <locale languaje='es_ES'>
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
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='1' step='1'/>
                </validations>
              </item>
              <item xsi:type='Attribute' name='ReportUnattendedTasks' default='false' type='bool'>
                <description>
                  <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
                      <locale languaje='es_ES'>
                        <title>Lunes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Monday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Tuesday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
                        <title>Martes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Tuesday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Wednesday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
                        <title>Miercoles</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Wednesday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Thursday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
                        <title>Jueves</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Thursday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Friday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
                        <title>Viernes</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Friday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Saturday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
                        <title>Sábado</title>
                      </locale>
                      <locale languaje='en_US' default='true'>
                        <title>Saturday</title>
                      </locale>
                    </description>
                  </item>
                  <item xsi:type='Attribute' name='Sunday' default='false' type='bool'>
                    <description>
                      <locale languaje='es_ES'>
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
              <item xsi:type='Attribute' name='TraceWorkingHours' default='false' type='bool'/>
              <item xsi:type='Attribute' name='HoursByWorkingDay' default='8' type ='long'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='24' min='1' step='1'/>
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
              <item xsi:type='Attribute' name='UserResourceBasedAC' type='bool' default='false'/>
              <item xsi:type='Attribute' name='FixedFormulaInProgressTaskValue' type='long' default='30'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='99' min='1' step='1'/>
                </validations>
              </item>
              <item xsi:type='Attribute' name='EstimationRiskPercentil' type='double' default='0.9'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='2' max='0.99' min='0.01' step='0.01'/>
                </validations>
              </item>
              <item xsi:type='Attribute' name='ReopenedTaskEv' type='double' default='0.85'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='2' max='1' min='0' step='0.01'/>
                </validations>
              </item>
            </items>
          </item>
          <item xsi:type='Section' name='Options'>
            <items>
              <item xsi:type='Attribute' name='AllowDelayedStart' default='true' type='bool'/>
              <item xsi:type='Attribute' name='MaximumTaskDelay' default='2' type='long'>
                <validations>
                  <validation xsi:type='NumericMinMaxValidation' decimalPlaces='0' max='100' min='0' step='1'/>
                </validations>
              </item>
              <item xsi:type='Attribute' name='AllowPrematureStart' default='false' type='bool'/>
              <item xsi:type='Attribute' name='AllowDelayedFinish' default='true' type='bool'/>
              <item xsi:type='Attribute' name='AllowFutureFinish' default='true' type='bool'/>
              <item xsi:type='Attribute' name='AllowNonStartedFinish' default='true' type='bool'/>
              <item xsi:type='Attribute' name='AllowReopenTask' default='true' type='bool'/>
            </items>
          </item>
          <item xsi:type='Section' name='Documents'>
            <description>
              <locale languaje='es_ES'>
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
                  <locale languaje='es_ES'>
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
        </items>
      </item>
    </items>
  </root>
</configuration_schema>";

        /// <summary>
        /// Inserts one row that pairs a fixed context name with the schema text and runs
        /// synchronously. Nothing is caught here, so any exception from the calls below reaches the
        /// caller. For instance, a table whose insertable columns do not match the two positional
        /// values, or text the server cannot parse as XML, makes ExecuteNonQuery throw a
        /// SqlException. A second call attempts another insert with the same name, and whether that
        /// adds a second row or is rejected depends on the table's own constraints.
        /// </summary>
        public void CreateContext()
        {
            // Integrated Security makes the login the Windows identity of the running process, so
            // that account needs insert rights on the catalog named here. The string carries no
            // user name or password.
            string connectionString = "Data Source=sqltestserver;Initial Catalog=BaselineEE;Integrated Security=True";
            // The source is configured only through its ConnectionStringList. Nothing else is set
            // on it before a connection is requested.
            DAO.SqlMultiStringConnectionSource connectionSource =  new DAO.SqlMultiStringConnectionSource();
            // Copying the one-element array into a new List leaves the source with exactly one
            // connection string, held in a list separate from the array.
            connectionSource.ConnectionStringList = new List<string>(new string[] { connectionString });

            // Whatever NewConnection returns is cast to SqlConnection, and the cast throws
            // InvalidCastException if it is any other type. This method never calls Open, and
            // ExecuteNonQuery requires an open connection, so the connection must already be open
            // when NewConnection hands it back.
            SqlConnection connection = (SqlConnection) connectionSource.NewConnection();
            // CreateCommand binds the command to this connection, so no separate Connection
            // assignment is needed before execution.
            SqlCommand cmd = connection.CreateCommand();
            // The name is sent as VarChar with no explicit size, so the provider sizes it from the
            // assigned value. VarChar is a non-Unicode type, and the plain ASCII name assigned
            // below fits it without loss.
            cmd.Parameters.Add("@contextname",System.Data.SqlDbType.VarChar);
            // Typing the value as Xml makes the server parse the text as XML when the command
            // runs, so text that is not well-formed is reported as an error instead of being
            // stored. The utf-16 declaration agrees with the Unicode string the provider sends.
            cmd.Parameters.Add("@xmldata",System.Data.SqlDbType.Xml);
            // Parameters bind by name when the command executes, so declaring them before the
            // command text is harmless. There is no column list, so the two values fill the
            // table's insertable columns in declared order, name first and XML second. A different
            // column count makes the insert fail, and a different order puts the values in the
            // wrong columns.
            cmd.CommandText = "INSERT INTO configurationcontext VALUES (@contextname, @xmldata)";
            // The stored name is this literal, not the text of the context element inside the XML.
            // The two are independent, so editing one leaves the other unchanged.
            cmd.Parameters["@contextname"].Value = "ProjectConfiguration";
            // The whole schema string is passed as is. Any parse error shows up only when the
            // command executes, not when this value is assigned.
            cmd.Parameters["@xmldata"].Value = xml;
            // The returned affected-row count, 1 for a successful single-row insert, is ignored,
            // so failure is reported only by exception.
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Console-only check of how accented characters fare when a string is encoded with the
        /// platform default encoding and then re-expressed as UTF-16. It reads no fields and
        /// touches no database.
        /// </summary>
        public void TestEncoding()
        {
            // Each plain vowel sits next to its acute-accented form, so a character the default
            // encoding cannot represent shows as a visible difference between the two printed
            // lines.
            string source = "a á e é i í o ó u ú";
            // Read inside out: GetBytes encodes source with Encoding.Default, Convert turns those
            // bytes into UTF-16 bytes, and GetString decodes them back into a string. A character
            // the default encoding lacks is already replaced, for example by '?', at the GetBytes
            // step. On a system whose default is Windows-1252, 'á' becomes the single byte 0xE1,
            // Convert yields the bytes E1 00, and GetString turns them back into 'á'.
            string dest = Encoding.Unicode.GetString(Encoding.Convert(
                Encoding.Default, Encoding.Unicode, Encoding.Default.GetBytes(source)));
            // The original is printed first and the converted string second, so the two can be
            // compared line by line.
            Console.WriteLine(source);
            // Both lines pass through the same console encoding, so any difference between them
            // comes from the conversion above, not from the display.
            Console.WriteLine(dest);
        }
    }
}
