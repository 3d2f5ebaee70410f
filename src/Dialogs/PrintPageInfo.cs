namespace OBDATEC
{
    /// <summary>
    /// 打印页面设置：纸张与页边距（毫米）、行高（毫米）、页眉页脚与页码
    /// </summary>
    public class PrintPageInfo
    {
        #region ++纸张与边距++

        /// <summary>
        /// 纸张宽度（毫米），A4
        /// </summary>
        public float PageWidth { set; get; } = 210f;

        /// <summary>
        /// 纸张高度（毫米），A4
        /// </summary>
        public float PageHeight { set; get; } = 297f;

        /// <summary>
        /// 左边距（毫米）
        /// </summary>
        public float LeftMargin { set; get; } = 31.8f;

        /// <summary>
        /// 右边距（毫米）
        /// </summary>
        public float RightMargin { set; get; } = 31.8f;

        /// <summary>
        /// 上边距（毫米）
        /// </summary>
        public float TopMargin { set; get; } = 25.4f;

        /// <summary>
        /// 下边距（毫米）
        /// </summary>
        public float BottomMargin { set; get; } = 25.4f;

        /// <summary>
        /// 行高（毫米）
        /// </summary>
        public float LineHeight { set; get; } = 5.5f;

        #endregion ++纸张与边距++

        #region ++页眉++

        /// <summary>
        /// 是否打印页眉
        /// </summary>
        public bool IsCheckHead { set; get; }

        /// <summary>
        /// 页眉内容
        /// </summary>
        public string HeadContent { set; get; } = "";

        /// <summary>
        /// 页眉位置：0 左，1 中，2 右
        /// </summary>
        public int HeadPosIndex { set; get; } = 1;

        /// <summary>
        /// 页眉字号
        /// </summary>
        public float HeadHeight { set; get; } = 12f;

        /// <summary>
        /// 页眉字体：0 宋体，1 黑体，2 隶书，3 仿宋_GB2312，4 楷体_GB2312
        /// </summary>
        public int HeadFontIndex { set; get; }

        #endregion ++页眉++

        #region ++页码++

        /// <summary>
        /// 是否打印页码
        /// </summary>
        public bool IsPrintNumber { set; get; }

        /// <summary>
        /// 页码位置：0 左，1 中，2 右
        /// </summary>
        public int NumberPosIndex { set; get; } = 1;

        /// <summary>
        /// 页码字号
        /// </summary>
        public float PageNumHeight { set; get; } = 12f;

        /// <summary>
        /// 页码偏移：第一页的页码为 StartPageNum + 1
        /// </summary>
        public int StartPageNum { set; get; }

        /// <summary>
        /// 页码格式：0 阿拉伯数字，其他 罗马数字
        /// </summary>
        public int PageNumType { set; get; }

        #endregion ++页码++

        #region ++页脚++

        /// <summary>
        /// 是否打印页脚
        /// </summary>
        public bool IsCheckFoot { set; get; }

        /// <summary>
        /// 页脚内容
        /// </summary>
        public string FootContent { set; get; } = "";

        /// <summary>
        /// 页脚位置：0 左，1 中，2 右
        /// </summary>
        public int FootPosIndex { set; get; } = 1;

        /// <summary>
        /// 页脚字号
        /// </summary>
        public float FootHeight { set; get; } = 12f;

        /// <summary>
        /// 页脚字体：0 宋体，1 黑体，2 隶书，3 仿宋_GB2312，4 楷体_GB2312
        /// </summary>
        public int FootFontIndex { set; get; }

        #endregion ++页脚++

        #region ++可用区域++

        /// <summary>
        /// 可用页面宽度（像素，1/96 英寸）：纸张宽度减去左右边距
        /// </summary>
        public int UsedPageWidth
        {
            get { return (int)((PageWidth - LeftMargin - RightMargin) / 25.4 * 96); }
        }

        /// <summary>
        /// 可用页面高度（像素，1/96 英寸）：纸张高度减去上下边距及页眉、页码、页脚所占高度
        /// </summary>
        public double UsedPageHeight
        {
            get
            {
                double height = (PageHeight - TopMargin - BottomMargin) / 25.4 * 96;
                if (IsCheckHead)
                    height -= HeadHeight / 72.0 * 96;
                if (IsPrintNumber)
                    height -= PageNumHeight * 2;
                if (IsCheckFoot)
                    height -= FootHeight / 72.0 * 96;
                return height;
            }
        }

        #endregion ++可用区域++

        /// <summary>
        /// 复制另一设置的全部值
        /// </summary>
        /// <param name="other">源设置</param>
        public void CopyValue(PrintPageInfo other)
        {
            PageWidth = other.PageWidth;
            PageHeight = other.PageHeight;
            LeftMargin = other.LeftMargin;
            RightMargin = other.RightMargin;
            TopMargin = other.TopMargin;
            BottomMargin = other.BottomMargin;
            LineHeight = other.LineHeight;
            IsCheckHead = other.IsCheckHead;
            HeadContent = other.HeadContent;
            HeadPosIndex = other.HeadPosIndex;
            HeadHeight = other.HeadHeight;
            HeadFontIndex = other.HeadFontIndex;
            IsPrintNumber = other.IsPrintNumber;
            NumberPosIndex = other.NumberPosIndex;
            PageNumHeight = other.PageNumHeight;
            StartPageNum = other.StartPageNum;
            PageNumType = other.PageNumType;
            IsCheckFoot = other.IsCheckFoot;
            FootContent = other.FootContent;
            FootPosIndex = other.FootPosIndex;
            FootHeight = other.FootHeight;
            FootFontIndex = other.FootFontIndex;
        }
    }
}
