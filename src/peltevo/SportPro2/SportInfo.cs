/*
 * Holds one sport's settings: its names, file extensions, fields, image list, default receive mode
 * and four colours. The colours are stored as packed ARGB ints, and the matching Obj properties
 * convert them to and from System.Drawing.Color on every access, so both views always agree. The
 * constructor creates both lists empty, but their setters let callers replace them.
 */
using System.Collections;

namespace peltevo.SportPro2
{
    /// <summary>
    /// Summary description for SportInfo.
    /// </summary>
    public class SportInfo
    {
        // vars
        private string sName;
        private string sShortName;
        private string sFieldExtension;
        private string sPlanExtension;
        /// <summary>
        /// SportController adds FieldInfo objects here and casts each element back to FieldInfo
        /// when saving, so only that type should go in.
        /// </summary>
        private ArrayList alFields;
        private ImageInfoList alImages;
        private enReceiveModeDefault iRecevieMode;
        /// <summary>
        /// Packed ARGB ints are what SportController reads from and writes to the SPORT row.
        /// </summary>
        private int iBGColour1;
        private int iBGColour2;
        private int iTextColour;
        private int iSelectColour;

        // properties
        public string Name { get { return sName; } set { sName = value; } }
        public string ShortName { get { return sShortName; } set { sShortName = value; } }
        public string FieldExtension { get { return sFieldExtension; } set { sFieldExtension = value; } }
        public string PlanExtension { get { return sPlanExtension; } set { sPlanExtension = value; } }
        public ArrayList Fields { get { return alFields; } set { alFields = value; } }
        public ImageInfoList Images { get { return alImages; } set { alImages = value; } }
        public enReceiveModeDefault RecevieModeDefault { get { return iRecevieMode; } set { iRecevieMode = value; } }
        public int BGColour1 { get { return iBGColour1; } set { iBGColour1 = value; } }
        public int BGColour2 { get { return iBGColour2; } set { iBGColour2 = value; } }
        public int TextColour { get { return iTextColour; } set { iTextColour = value; } }
        public int SelectColour { get { return iSelectColour; } set { iSelectColour = value; } }

        /// <summary>
        /// For example, opaque black is -16777216 (0xFF000000), and it converts both ways without
        /// losing alpha.
        /// </summary>
        public System.Drawing.Color BGColour1Obj { get { return System.Drawing.Color.FromArgb(iBGColour1); } set { iBGColour1 = value.ToArgb(); } }
        public System.Drawing.Color BGColour2Obj { get { return System.Drawing.Color.FromArgb(iBGColour2); } set { iBGColour2 = value.ToArgb(); } }
        public System.Drawing.Color TextColourObj { get { return System.Drawing.Color.FromArgb(iTextColour); } set { iTextColour = value.ToArgb(); } }
        public System.Drawing.Color SelectColourObj { get { return System.Drawing.Color.FromArgb(iSelectColour); } set { iSelectColour = value.ToArgb(); } }
        
        // constructor
        public SportInfo()
        {
            // create the array lists
            alFields = new ArrayList();
            // Built with the parameterless constructor, while SportController builds its custom
            // toolbox list with the user id base of 10000.
            alImages = new ImageInfoList();
       }
    }
}
