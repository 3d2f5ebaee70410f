/*
 * Keeps the curve styles for display; the constructor builds a one-item array labelled as an X-Y
 * curve.
 */
namespace OBDATEC
{
    public class DisplaySetting
    {
        private CurveStyleItem[] _curveStyleItems;
        /// <summary>
        /// Kept beside the array rather than read from its length, so both must be set together, as
        /// InitializeCurveStyle does.
        /// </summary>
        private int _curveStyleItemCount = 1;
        
        public DisplaySetting()
        {
            InitializeCurveStyle();            
        }

        private void InitializeCurveStyle()
        {
            _curveStyleItems = new CurveStyleItem[]{new CurveStyleItem(){sLabelContent="X-Y曲线"}};
            _curveStyleItemCount = 1;
        }

        public CurveStyleItem[] CurveStyleItems
        {
            get { return _curveStyleItems; }
        }

        public int CurveStyleItemCount
        {
            get { return _curveStyleItemCount; }
        }
    }
}
