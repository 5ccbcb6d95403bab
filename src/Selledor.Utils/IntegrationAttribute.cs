using System;

namespace Selledor.Utils
{
    /// <summary>
    /// This attribute sould be applied to classes that include
    /// integration test methods.
    /// </summary>
    public class IntegrationAttribute : Attribute
    {
    }
}
