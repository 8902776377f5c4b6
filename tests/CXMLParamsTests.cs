/*
 * Round-trips settings through SaveProperties and a second CXMLParams, and checks that a missing
 * file leaves every default in place. A separate instance loads the saved file because each
 * instance reads its file only in its constructor.
 */
using System.IO;
using Xunit;

namespace StoreAnalogValues002
{
    public class CXMLParamsTests
    {
        [Fact]
        public void WhatSavePropertiesWroteLoadsBack()
        {
            string s_file_name = Path.Combine(TestSupport.NewFolder(), "settings.xml");
            // Only channel 2 is changed, so channel 3 shows that untouched channels come back with
            // their constructor defaults: named ADC3 and not started.
            CADCParams[] ao_params = TestSupport.NewChannels();
            ao_params[2].Name = "Flow";
            ao_params[2].Max = 2.5f;
            ao_params[2].Min = -1.25f;
            ao_params[2].Interval = 7;
            ao_params[2].Status = true;
            CXMLParams o_saved = new CXMLParams(s_file_name);
            o_saved.PortName = "/dev/ttyACM1";
            o_saved.BaudRate = 9600;
            o_saved.DataBase = "values.mdf";
            o_saved.SaveProperties(ao_params);

            // The file did not exist when o_saved was built, so o_saved holds the load error; only
            // this new instance reads what was saved.
            CXMLParams o_loaded = new CXMLParams(s_file_name);
            CADCParams[] ao_loaded = TestSupport.NewChannels();

            Assert.Equal("OK", o_loaded.LoadProperties(ao_loaded));
            Assert.Equal("/dev/ttyACM1", o_loaded.PortName);
            Assert.Equal(9600, o_loaded.BaudRate);
            Assert.Equal("values.mdf", o_loaded.DataBase);
            Assert.Equal("Flow", ao_loaded[2].Name);
            Assert.Equal(2.5f, ao_loaded[2].Max);
            Assert.Equal(-1.25f, ao_loaded[2].Min);
            Assert.Equal(7u, ao_loaded[2].Interval);
            Assert.True(ao_loaded[2].Status);
            Assert.Equal("ADC3", ao_loaded[3].Name);
            Assert.False(ao_loaded[3].Status);
        }

        [Fact]
        public void MissingFileGivesMessageAndDefaults()
        {
            // The constructor swallows the missing-file error, so it surfaces only through
            // LoadProperties. Port, baud rate, data base and channel 5 keep the values set in the
            // two constructors.
            CXMLParams o_params = new CXMLParams(Path.Combine(TestSupport.NewFolder(), "missing.xml"));
            CADCParams[] ao_params = TestSupport.NewChannels();

            Assert.NotEqual("OK", o_params.LoadProperties(ao_params));
            Assert.Equal("/dev/ttyUSB0", o_params.PortName);
            Assert.Equal(57600, o_params.BaudRate);
            Assert.Equal("AnalogValues.mdf", o_params.DataBase);
            Assert.Equal("ADC5", ao_params[5].Name);
            Assert.Equal(5f, ao_params[5].Max);
            Assert.Equal(1u, ao_params[5].Interval);
        }
    }
}
