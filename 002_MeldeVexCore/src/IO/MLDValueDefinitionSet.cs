using MeldeVex.Core.Data;

namespace MeldeVex.Core.IO
{
    /// <summary>
    /// Collection of MLD file data value definitions
    /// </summary>
    public class MLDValueDefinitionSet
    {
        private static MLDValueDefinitionSet _Instance = null;

        private MeldeVex.Core.Data.ValueDefinition[] _ValueDefinitions;

        /// <summary>
        /// Singleton design pattern
        /// </summary>
        private MLDValueDefinitionSet()
        {
            // The order of this array must match the index used by each property below; inserting
            // or reordering entries changes what every property returns.
            _ValueDefinitions = new MeldeVex.Core.Data.ValueDefinition[]
            {
                new Data.ValueDefinition("UAC","Uac","V","F8.3",0,"",""),
                new Data.ValueDefinition("IAC","Iac","mA","F8.3",-3,"",""),
                new Data.ValueDefinition("JAC","Jac","A/m²","F8.3",0,"",""),
                new Data.ValueDefinition("RS","Rs","Ωm²","F8.3",0,"",""),
                new Data.ValueDefinition("IDC","Idc","mA","F8.3",-3,"",""),
                new Data.ValueDefinition("JDC","Jdc","A/m²","F8.3",0,"",""),
                new Data.ValueDefinition("EDC","Edcon","V","F8.3",0,"",""),
                new Data.ValueDefinition("RR","RR","Ω","F8.3",0,"",""),
                new Data.ValueDefinition("RC","RC","Ω","F8.3",0,"",""),
                new Data.ValueDefinition("D","Thickness","µm","F8.3",-6,"","")
            };
        }

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static MLDValueDefinitionSet Instance
        {
            get
            {
                // The lazy creation has no lock, so two threads reading Instance for the first
                // time can each build an instance.
                if (_Instance == null)
                {
                    _Instance = new MLDValueDefinitionSet();
                }
                return _Instance;
            }
        }
        /// <summary>
        /// Interference voltage amplitude definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition UAC { get { return _ValueDefinitions[0]; } }
        /// <summary>
        /// Interference current amplitude definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition IAC { get { return _ValueDefinitions[1]; } }
        /// <summary>
        /// Interference current density amplitude
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition JAC { get { return _ValueDefinitions[2]; } }
        /// <summary>
        /// Coating resistance definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition RS { get { return _ValueDefinitions[3]; } }
        /// <summary>
        /// DC current amplitude definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition IDC { get { return _ValueDefinitions[4]; } }
        /// <summary>
        /// DC current density amplitude definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition JDC { get { return _ValueDefinitions[5]; } }
        /// <summary>
        /// DC voltage amplitude definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition EDC { get { return _ValueDefinitions[6]; } }
        /// <summary>
        /// Polarization resistance definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition RR { get { return _ValueDefinitions[7]; } }
        /// <summary>
        /// RC resistance definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition RC { get { return _ValueDefinitions[8]; } }
        /// <summary>
        /// Coating thickness definition
        /// </summary>
        public MeldeVex.Core.Data.ValueDefinition D { get { return _ValueDefinitions[9]; } }
    }
}
