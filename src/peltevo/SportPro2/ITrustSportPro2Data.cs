/*
 * Declares the enumerations used to describe play processing state, line and point shapes, zone
 * resize handles, receive behaviour, context-menu commands, printed output kinds and undo actions,
 * all nested in the peltevo.SportPro2 namespace.
 */
using System.Drawing.Drawing2D;


namespace peltevo.SportPro2
{
        /// <summary>
        /// NotProcessed is 0, so it is the value a field of this type holds before anything sets
        /// it.
        /// </summary>
        public enum enPlayState
        {
            NotProcessed,
            Processing,
            Processed,
            Waiting,
        }

        public enum enLineMode
        {
            /// <summary>
            /// a simple line.
            /// </summary>
            Normal,
            /// <summary>
            /// a curved line.
            /// </summary>
            Curve,
            /// <summary>
            /// a rebound line.
            /// </summary>
            Rebound
        }

        /// <summary>
        /// Handles 0 to 7 number the eight handles row by row from top-left to bottom-right,
        /// skipping the centre; the negative All and None stay outside that index range.
        /// </summary>
        public enum enZoneGrabHandle
        {
            All = -2,
            None = -1,
            TopLeft = 0,
            Top = 1,
            TopRight = 2,
            Left = 3,
            Right = 4,
            BottomLeft = 5,
            Bottom = 6,
            BottomRight = 7
        };

        /// <summary>
        /// All is -1, so Normal, Delay and Tag keep the values 0, 1 and 2.
        /// </summary>
        public enum enAssoicationMode
        {
            All = -1,
            Normal,
            Delay,
            Tag,
        }

        public enum enPointMode
        {
            Normal,
            Zone,
            Curve,
        }

        public enum enReceiveMode
        {
            Wait,
            NoWait,
            LookAHead,
        }

        /// <summary>
        /// Values are implicit, so inserting or moving a member renumbers every member after it;
        /// None stays 0.
        /// </summary>
        public enum enFieldItemMenu
        {
            None,

            FaceLeft,
            FaceRight,
            FaceUp,
            FaceDown,

            PlayerMenu,

            DeleteBall,
            DeletePlayer,
            DeleteLine,
            DeleteDelay,
            DeleteTag,

            PlayerProperties,
            ChangeLine,
            ToCurve,
            ZoneProperties,
            TagProperties,
            DeleteZone,
            MarkerProperties,
            DeleteMarker,

            ToRebound,
            ToCurveReceive,
            ToCurveHit,
            ReceiveMode,
            ReceiveModeWait,
            ReceiveModeNoWait,
            ReceiveModeLookAHead,

            LabelProperties,
            AlignLeft,
            AlignRight,
            AlignTop,
            AlignBottom,
            AlignCentreH,
            AlignCentreV,
            Align,
            DeleteLabel
        }

        /// <summary>
        /// The integer values 0 to 3 follow declaration order, so reordering members changes them.
        /// </summary>
        public enum enPlanPrinted
        {
            //case 0 plan
            Plan,
            //case 1 section
            Section,
            //case 2 drill
            Drill,
            //case 3 player
            Player
        }

        public enum enUndoAction
        {
            Add,
            Remove,
            Change,
        }

}
