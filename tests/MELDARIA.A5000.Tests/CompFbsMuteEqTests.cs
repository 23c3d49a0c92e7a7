using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using MELDARIA.A5000.CompCtrl;
using MELDARIA.A5000.Data;
using MELDARIA.A5000.MuteCtrl;
using MELDARIA.A5000.SPEQCtrl;
using Xunit;

namespace MELDARIA.A5000.Tests
{
    /// <summary>
    /// Parts 003 CompCtrl, 013 MuteCtrl and 017 SPEQCtrl, through the classes of theirs that load
    /// under Mono. CompDataObj, GateDataObj, MuteDataObj and the EQ channel and point objects (FBS
    /// included) do not load there, so 007 FBSCtrl and 016 PEQCtrl have none: job 17 (FBS) and job 19
    /// (Gate) have no test, job 14 is tested through 005's EQ math and 006's graph scale
    /// (DataMasterTests, VolumeConfigEQTests), job 16 through the graph mapping that places the
    /// curve points, and job 18 through the input parameter view model over a mute point.
    /// </summary>
    public class CompFbsMuteEqTests
    {
        // Job 15: an exported speaker EQ file (root SPEQList, one FilterPoint per point with its
        // Order attribute) reads into SPEQChData with every value and writes back in that form.
        // SPEQDataSerializer itself shows file dialogs and message boxes and does not load.
        [Fact]
        public void SPEQData_FileFormat_ReadsAndWritesBack()
        {
            const string strFile = "<SPEQList><FilterPoint Order=\"3\"><FilterType>1</FilterType><Bypass>1</Bypass>"
                + "<QIndex>13</QIndex><Gain>-3.5</Gain><Freq>4000</Freq></FilterPoint></SPEQList>";
            XmlSerializer serializer = new XmlSerializer(typeof(SPEQChData));

            SPEQChData dataSPEQ = (SPEQChData)serializer.Deserialize(new StringReader(strFile));

            SPEQPointData point = Assert.Single(dataSPEQ.SPEQList);
            Assert.Equal(new object[] { (ushort)3, (ushort)1, (ushort)1, (ushort)13, -3.5f, 4000f },
                         new object[] { point.Order, point.FilterType, point.Bypass, point.QIndex, point.Gain, point.Freq });
            StringWriter sw = new StringWriter();
            serializer.Serialize(sw, dataSPEQ);
            Assert.Contains("<FilterPoint Order=\"3\">", sw.ToString());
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
