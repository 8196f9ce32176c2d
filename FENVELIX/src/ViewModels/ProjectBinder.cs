using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FENVELIX.Models;

namespace FENVELIX.ViewModels
{
    /// <summary>
    /// Lets a project file (a serialized Device) bring back only the types a Device holds;
    /// a file naming any other type is refused with a SerializationException.
    /// </summary>
    public class ProjectBinder : SerializationBinder
    {
        private static readonly Type[] ProjectTypes =
        {
            typeof(Device), typeof(DT_Model), typeof(DTM), typeof(DTA), typeof(DTM_M), typeof(DTM_N), typeof(DTM_IO), typeof(SpecialFunction),
            typeof(List<DT_Model>), typeof(List<DTM_M>), typeof(List<SpecialFunction>)
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The name is compared without the assembly version, so a file saved by another build still reads.
            Type type = Array.Find(ProjectTypes, t => t.FullName.Split(',')[0] == typeName.Split(',')[0]);
            if (type == null)
            {
                throw new SerializationException("Not a project type: " + typeName);
            }
            return type;
        }
    }
}
