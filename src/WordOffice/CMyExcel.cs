/*
 * Exports one measurement's project details, sample settings and per-hammer waveform samples to an
 * Excel workbook through Aspose.Cells. CreateExcel must run first: it creates the workbook, takes
 * its first sheet and records the output path. SaveExcel then chooses one or two sheets from the
 * sensor mode. It calls FillExcel once per channel letter it keeps, which writes the label/value
 * header block and then one row per sample point. All values are read from the shared App.AppFile
 * state, and the workbook is then saved as xlsx.
 */
using Aspose.Cells;


using System;
using System.Linq;

namespace OBDATEC.WordOffice
{
    public class CMyExcel
    {
        /// <summary>
        /// Created by CreateExcel; FillExcel returns early while it is null, so nothing is written
        /// before CreateExcel runs.
        /// </summary>
        private Workbook book;
        /// <summary>
        /// Set to the workbook's first sheet in CreateExcel; the export writes through
        /// book.Worksheets instead.
        /// </summary>
        private Worksheet sheet;
        private Style _normalCellStyle = null;
        /// <summary>
        /// Overwritten at the start of each FillExcel call with the cell collection of the sheet
        /// being filled.
        /// </summary>
        Aspose.Cells.Cells cell;

        /// <summary>
        /// Output path recorded by CreateExcel and used by SaveExcel when saving.
        /// </summary>
        string _strExcelPath = string.Empty;
        public CMyExcel()
        {
        }
        ~CMyExcel()
        {
        }

        /// <summary>
        /// Reuses the existing style object if there is one, then sets centred alignment, a font
        /// name and a 9-point size on it.
        /// </summary>
        void CreateNormalStyle()
        {
            if (_normalCellStyle == null)
            {
                _normalCellStyle = new Style();
            }
            _normalCellStyle.HorizontalAlignment = TextAlignmentType.Center;
            _normalCellStyle.Font.Name = "宋体";
            _normalCellStyle.Font.Size = 9;
        }

        /// <summary>
        /// Must be called before SaveExcel; a new Workbook starts with one worksheet, which is why
        /// index 0 is valid here.
        /// </summary>
        public void CreateExcel(string strFilePath)
        {
            book = new Workbook();
            sheet = book.Worksheets[0];
            _strExcelPath = strFilePath;
        }

        /// <summary>
        /// chanNo is a channel letter ("A" or "B" from SaveExcel); it selects which channel entries
        /// supply this sheet's hammer columns and sample data.
        /// </summary>
        void FillExcel(Worksheet worksheet, string chanNo)
        {
            if (book == null) { return; }
            _normalCellStyle = book.CreateStyle();
            _normalCellStyle.HorizontalAlignment = TextAlignmentType.Left;
            if (worksheet == null) {return;}
            cell = worksheet.Cells;
            if (cell == null) {return;}
            int cellLine = 0;
            // If softType is neither Crack nor Speed, row 0 stays empty but cellLine still
            // advances, so the rows below keep their positions.
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                cell[cellLine, 0].PutValue("裂缝原始数据格式");
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                cell[cellLine, 0].PutValue("表观波速原始数据格式");
            }
            cellLine++;
            // Label/value pairs go in columns 0 and 1, one row each; cellLine is advanced after
            // every row so later blocks stack beneath.
            cell[cellLine, 0].PutValue("项目");
            cellLine++;
            cell[cellLine, 0].PutValue("工程名称");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.StrProName);
            cellLine++;
            cell[cellLine, 0].PutValue("构建编号");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.StructureNo);
            cellLine++;
            cell[cellLine, 0].PutValue("测区编号");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.CheckRangeNo);
            cellLine++;
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                cell[cellLine, 0].PutValue("裂缝编号");
                cell[cellLine, 1].PutValue(App.AppFile.projectInfo.CrackNo);
                cellLine++;
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                cell[cellLine, 0].PutValue("波速编号");
                cell[cellLine, 1].PutValue(App.AppFile.projectInfo.SpeedNo);
                cellLine++;
            }
            cell[cellLine, 0].PutValue("施工单位");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.Builder);
            cellLine++;
            cell[cellLine, 0].PutValue("检测单位");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.CheckCompany);
            cellLine++;
            cell[cellLine, 0].PutValue("检测人员");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.Checker);
            cellLine++;
            cell[cellLine, 0].PutValue("检测日期");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.CheckDay);
            cellLine++;
            cell[cellLine, 0].PutValue("检测时间");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.CheckTime);
            cellLine++;
            cell[cellLine, 0].PutValue("施工日期");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.BuildDay);
            cellLine++;
            cell[cellLine, 0].PutValue("泊松比");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.PoissonRatio);
            cellLine++;
            cell[cellLine, 0].PutValue("备注");
            cell[cellLine, 1].PutValue(App.AppFile.projectInfo.Note);
            cellLine++;

            //通道号
            for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
            {
                for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                {  //获取通道ID chanNo得到通道ID
                    if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                        cell[cellLine, 2 + hamId].PutValue("CH" + (hamId + 1));
                }
            }
            cellLine++;

            // The per-hammer result row holds crack depth or wave speed, matching the title chosen
            // in row 0; the same single value is placed in every hammer column.
            if (myAppVersionInfo.softType == SoftType.Crack)
            {
                //裂缝深度
                cell[cellLine, 0].PutValue("裂缝深度");
                for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
                {
                    for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                    {  //获取通道ID chanNo得到通道ID
                        if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                            cell[cellLine, 2 + hamId].PutValue(App.AppFile.crackAnaly.I32CrackDepth);
                    }
                }
                cellLine++;
            }
            else if (myAppVersionInfo.softType == SoftType.Speed)
            {
                //波速
                cell[cellLine, 0].PutValue("波速(m/s)");
                for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
                {
                    for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                    {  //获取通道ID chanNo得到通道ID
                        if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                            cell[cellLine, 2 + hamId].PutValue(App.AppFile.samplePara.Speed);
                    }
                }
                cellLine++;
            }


            // Sample interval, used below to turn point indexes into times.
            cell[cellLine, 0].PutValue("采样间隔(μs)");
            cell[cellLine, 1].PutValue(App.AppFile.samplePara.Interval);
            cellLine++;

            cell[cellLine, 0].PutValue("是否积分");
            string strIsIntegralSignal;

            //一体化面板不带积分功能  目前简化  默认其格式都是没有积分的
            strIsIntegralSignal = "未积分";
            for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
            {
                for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                {  //获取通道ID chanNo得到通道ID
                    if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                        cell[cellLine, 2 + hamId].PutValue(strIsIntegralSignal);
                }
            }
            cellLine++;

            cell[cellLine, 0].PutValue("高通滤波");
            for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
            {
                for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                {  //获取通道ID chanNo得到通道ID
                    if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                        cell[cellLine, 2 + hamId].PutValue(App.AppFile.samplePara.HighPass);
                }
            }
            cellLine++;

            cell[cellLine, 0].PutValue("低通滤波");
            for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
            {
                for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                {  //获取通道ID chanNo得到通道ID
                    if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr.Contains(chanNo))
                        cell[cellLine, 2 + hamId].PutValue(App.AppFile.samplePara.LowPass);
                }
            }
            cellLine++;

            // The time heading sits in column 1 and the index heading in column 0 on the next row.
            // The data rows start one row after that.
            cell[cellLine, 1].PutValue("对应时间(μs)");
            cellLine++;

            cell[cellLine, 0].PutValue("点数序号");
            cellLine++;
            // Each sample row holds the index in column 0 and index × Interval in column 1. For
            // example, with Interval 2, point 5 shows 10.
            for (int cnt = 0; cnt < App.AppFile.samplePara.SampleLen; cnt++)
            {
                cell[cellLine + cnt, 0].PutValue(cnt);
                cell[cellLine + cnt, 1].PutValue(cnt * App.AppFile.samplePara.Interval);
                for (int hamId = 0; hamId < App.AppFile.sampleData.Hammers; hamId++)
                {
                    for (int chanId = 0; chanId < App.AppFile.sampleData.ChannelDatas.Count; chanId++)
                    {  //获取通道ID chanNo得到通道ID
                        // Exact match on channel letter + "0000" + hammer index. With chanNo "A"
                        // and hamId 2 the key is "A00002", and its Data[cnt] goes to column 4.
                        // Each matched channel's Data is expected to hold at least SampleLen
                        // values.
                        if (App.AppFile.sampleData.ChannelDatas[chanId].HammerStr == chanNo + "0000" + hamId)
                            cell[cellLine + cnt, 2 + hamId].PutValue(App.AppFile.sampleData.ChannelDatas[chanId].Data[cnt]);
                    }
                }
            }
            //列宽
            worksheet.AutoFitColumn(0);
            // Column 0 is auto-fitted to its labels, while column 1 gets a fixed width of 20.
            worksheet.Cells.SetColumnWidth(1, 20);

            // Runs from column 2 up to 2 + Hammers inclusive. With 3 hammers, columns 2 to 5 are
            // auto-fitted.
            for (int cnt = 2; cnt < 3 + App.AppFile.sampleData.Hammers; cnt++)
            {
                worksheet.AutoFitColumn(cnt);
            }
            // Adds 20 to each auto-fitted width so the value columns get extra space.
            for (int i = 2; i < 3 + App.AppFile.sampleData.Hammers; i++)
            {
                double d = worksheet.Cells.GetColumnWidth(i) + 20;
                worksheet.Cells.SetColumnWidth(i, d);
            }
        }

        /// <summary>
        /// Does nothing to the sheets when CreateExcel has not run; otherwise it builds the sheet
        /// set and fills it before saving.
        /// </summary>
        public void SaveExcel()
        {
            if (book != null)
            {
                int sensorNum = 1;
                // SampleModel 0 means one sensor and one sheet; any other value means two sensors
                // and two sheets.
                if (App.AppFile.samplePara.SampleModel == 0)
                    sensorNum = 1;
                else
                    sensorNum = 2;

                string testNo = string.Empty;

                // TestType 4 takes the crack number and 5 the speed number as the sheet-name
                // prefix; other types leave it empty.
                if (App.AppFile.samplePara.TestType == 4)
                    testNo = App.AppFile.projectInfo.CrackNo;
                else if (App.AppFile.samplePara.TestType == 5)
                    testNo = App.AppFile.projectInfo.SpeedNo;
                // The workbook already has one sheet, so sensorNum - 1 more are added: none for
                // one sensor, one for two.
                for (int i = 0; i < sensorNum - 1; i++)
                {
                    book.Worksheets.Add();
                }

                int j = 0;  //通道号
                int cnt = 0;
                // j walks channels 0 and 1 (letters A and B) and cnt is the sheet index. In
                // single-sensor mode a channel other than SensorNo is skipped, and cnt-- cancels
                // the later cnt++ so the kept channel still lands on sheet 0. For example, with
                // SensorNo 2, channel B fills sheet 0, named prefix + "-2".
                while (j < 2)
                {
                    if (sensorNum == 1 && App.AppFile.samplePara.SensorNo != j + 1 )
                    {
                        cnt--;
                    }
                    else
                    {
                        // 0x41 + j gives 'A' for channel 0 and 'B' for channel 1.
                        char channelNo = System.Convert.ToChar(0x41 + j);   //A或B

                        book.Worksheets[cnt].Name = testNo + "-" + (j + 1);
                        FillExcel(book.Worksheets[cnt], channelNo.ToString());
                    }
                    j++;
                    cnt++;
                }
            } book.Save(_strExcelPath, Aspose.Cells.SaveFormat.Xlsx);
        }

    }
}
