using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using MELDARIA.A5000.CompCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.MuteCtrl;
using MELDARIA.A5000.SPEQCtrl;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Parts 003 CompCtrl, 007 FBSCtrl, 013 MuteCtrl, 016 PEQCtrl and 017 SPEQCtrl, through the
    /// classes of theirs that load under Mono. CompDataObj, GateDataObj, MuteDataObj and the EQ
    /// channel and point objects do not load there, so job 14 (PEQ panels) and job 17 (FBS) have no
    /// test, job 16 is tested through the graph mapping that places the curve points, and job 18
    /// through the input parameter view model over a mute point.
    /// </summary>
    public class CompFbsMuteEqTests
    {
        /// <summary>
        /// Reads a file as SPEQDataSerializer.ImportSPEQData does.
        /// </summary>
        private static SPEQChData ReadSPEQFile(string strPath)
        {
            using (FileStream fs = new FileStream(strPath, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SPEQChData));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(fs, settings))
                {
                    return (SPEQChData)serializer.Deserialize(reader);
                }
            }
        }

        // Job 15: the exported speaker EQ points come back from the file with every value.
        [Fact]
        public void SPEQData_ExportedFile_ReadsBack()
        {
            SPEQChData dataSPEQ = new SPEQChData();
            dataSPEQ.SPEQList = new List<SPEQPointData>();
            for (ushort nOrder = 0; nOrder < 5; nOrder++)
            {
                dataSPEQ.SPEQList.Add(new SPEQPointData { Order = nOrder, FilterType = 1, Bypass = (ushort)(nOrder % 2), QIndex = (ushort)(10 + nOrder), Gain = -3.5f, Freq = 1000f * (nOrder + 1) });
            }
            string strPath = Path.GetTempFileName();
            try
            {
                // Written as ExportSPEQData writes it.
                using (StreamWriter sw = new StreamWriter(strPath, false, new UTF8Encoding(false)))
                {
                    new XmlSerializer(typeof(SPEQChData)).Serialize(sw, dataSPEQ);
                }
                Assert.Contains("<FilterPoint Order=\"4\">", File.ReadAllText(strPath));

                SPEQChData dataRead = ReadSPEQFile(strPath);

                Assert.Equal(5, dataRead.SPEQList.Count);
                SPEQPointData point = dataRead.SPEQList[3];
                Assert.Equal(new object[] { (ushort)3, (ushort)1, (ushort)1, (ushort)13, -3.5f, 4000f },
                             new object[] { point.Order, point.FilterType, point.Bypass, point.QIndex, point.Gain, point.Freq });
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        // Job 15 error path: broken XML and XML with a DTD are refused on import.
        [Theory]
        [InlineData("<SPEQList><FilterPoint Order=\"0\"><Gain>1</Gain></SPEQList>")]
        [InlineData("<!DOCTYPE SPEQList [<!ENTITY e \"1\">]><SPEQList><FilterPoint Order=\"0\"><Gain>&e;</Gain></FilterPoint></SPEQList>")]
        public void SPEQData_MalformedFile_Refused(string strXml)
        {
            string strPath = Path.GetTempFileName();
            try
            {
                File.WriteAllText(strPath, strXml);
                Assert.Throws<InvalidOperationException>(() => ReadSPEQFile(strPath));
            }
            finally
            {
                File.Delete(strPath);
            }
        }

        // Job 16: the compressor curve's start, knee (threshold -20 dB) and end (ratio 2:1 gives
        // 0 dB) land where the 400 px graph over -80..20 dB puts them.
        [Fact]
        public void CompCurvePoints_MapToGraph()
        {
            Rect rcGraph = new Rect(0, 0, 400, 400);

            Assert.Equal(new Point(0, 400), SimpleGraphViewModelBase.GetGraphPoint(-80, -80, -80, 20, -80, 20, rcGraph));
            Assert.Equal(new Point(240, 160), SimpleGraphViewModelBase.GetGraphPoint(-20, -20, -80, 20, -80, 20, rcGraph));
            Assert.Equal(new Point(400, 80), SimpleGraphViewModelBase.GetGraphPoint(20, 0, -80, 20, -80, 20, rcGraph));
        }

        // Job 18: an input's panel shows its reduction level (clamped to -60..-3 dB), hold and
        // fade-in times, and refreshes when the mute point changes.
        [Fact]
        public void MuteInputParam_ShowsReductionValues()
        {
            MutePointDataObj objPoint = new MutePointDataObj(2, null);
            InputParamViewModel vm = new InputParamViewModel(objPoint, null);
            vm.Mode = MuteMode.Auto;
            List<string> lstChanged = new List<string>();
            vm.PropertyChanged += (object sender, PropertyChangedEventArgs e) => lstChanged.Add(e.PropertyName);

            objPoint.ReductionLevel = -70;
            objPoint.HoldTime = 5;
            objPoint.FadeInTime = 4;

            Assert.Equal("Reduction Level : ", vm.TextATitleString);
            Assert.Equal("Hold Time : ", vm.TextBTitleString);
            Assert.Equal(new[] { "-60 (dB)", "5 (sec)", "4 (sec)" }, new[] { vm.TextA, vm.TextB, vm.TextC });
            Assert.Contains("TextA", lstChanged);
        }

        // Job 18: the reduction graph puts 0 dB and the 2 s fade-out start where the 600 x 350 px
        // graph over 0..29.8 s and -70..20 dB puts them.
        [Fact]
        public void MuteGraphPoints_MapToGraph()
        {
            Point pt = MuteGraphViewModelBase.GetGraphPoint(MuteGraphViewModelBase.TIME_1ST_NORMAL, 0, 0, MuteGraphViewModelBase.TIME_MAX, -70, 20, new Rect(0, 0, 600, 350));

            Assert.Equal(600 * 2 / 29.8, pt.X, 6);
            Assert.Equal(350 * 20 / 90.0, pt.Y, 6);
        }
    }
}
