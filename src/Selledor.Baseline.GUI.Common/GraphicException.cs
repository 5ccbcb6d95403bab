using System;
using Selledor.Baseline.GUI.Common.GraphicalRepresentation.GraphicPrimitives;
namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Class That represents a proper Exception of a graphic object.
    /// </summary>
    public class GraphicException:Exception
    {
        /// <summary>
        /// Message of the exception.
        /// </summary>
        private readonly string _message;
        /// <summary>
        /// Enum error for a faster analysis of the error.
        /// </summary>
        private readonly GraphicExceptionEnum _errorNumber;
        /// <summary>
        /// Enum that shows how the exception should be threated.
        /// </summary>
        private readonly GraphicExceptionImportance _importance;
        /// <summary>
        /// Graphic Primitive that is causing the exception.
        /// </summary>
        private readonly GraphicPrimitive _graphicPrimitive;



        /// <summary>
        /// Returns the message of the GraphicException.
        /// </summary>
        public string GraphicMessage
        {
            // The base Exception gets no message, so Exception.Message holds the default text.
            // Read this property for the real message.
            get { return _message; }
        }
        /// <summary>
        /// Returns the error number.
        /// </summary>
        public GraphicExceptionEnum ErrorNumber
        {
            get { return _errorNumber; }
        }
        /// <summary>
        /// Returns the importance of the error.
        /// </summary>
        public GraphicExceptionImportance Importance
        {
            // Halting and informative decide whether drawing should stop. ValidRectangle uses
            // both.
            get { return _importance; }
        }
        /// <summary>
        /// Returns the GraphicPrimitive causing the exception.
        /// </summary>
        public GraphicPrimitive GraphicPrimitive
        {
            // This is null when the three-argument constructor was used.
            get { return _graphicPrimitive; }
        }



        /// <summary>
        /// Initializes an instance of GraphicException.
        /// </summary>
        public GraphicException(string message, GraphicExceptionEnum errorNumber, GraphicExceptionImportance importance)
        {
            // This overload leaves GraphicPrimitive null.
            _message = message;
            _errorNumber = errorNumber;
            _importance = importance;
        }

        /// <summary>
        /// Constructor of the class.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="errorNumber"></param>
        /// <param name="importance"></param>
        /// <param name="primitive"></param>
        public GraphicException(string message, GraphicExceptionEnum errorNumber, GraphicExceptionImportance importance
            ,GraphicPrimitive primitive)
        {
            // Importance is stored as given. The enum value NoException is accepted as well.
            _message = message;
            _errorNumber = errorNumber;
            _graphicPrimitive = primitive;
            _importance = importance;
        }



        /// <summary>
        /// Enum of the Exceptions.
        /// </summary>
        public enum GraphicExceptionEnum
        {
            /// <summary>
            /// Tha Primitive is not valid.
            /// </summary>
            PrimitiveNotValidException=0,
            /// <summary>
            /// If the program is trying to draw a graphic primitive
            /// with the incomplete data, or bad imput will cause this error.
            /// </summary>
            WrongInputData=1
        }

        /// <summary>
        /// Importance of the Exception.
        /// </summary>
        public enum GraphicExceptionImportance
        {
            /// <summary>
            /// Halting exceptions that shoud be reviewed.
            /// This exception will cause the program to stop 
            /// the drawing process.
            /// </summary>
            HaltingException,
            /// <summary>
            /// Exceptions that does not stop the program to draw
            /// the rest of the primitives. 
            /// </summary>
            InformativeException,
            /// <summary>
            /// In the cases that the programmer has inserted a 
            /// new instance of Exception but there is no problem.
            /// </summary>
            NoException
        }
    }
}
