/*
 * Reads the program's settings from an XML file once, in the constructor, and keeps the loaded
 * document so LoadProperties can later copy per-channel attributes into a CADCParams array. A
 * failed load is stored rather than thrown, and LoadProperties hands it back without touching the
 * channels. SaveProperties writes a new document over the same file from the current properties
 * and channel array, in the layout that the constructor and LoadProperties read.
 */
using System;
using System.Xml;

namespace StoreAnalogValues002
{
    public class CXMLParams
    {
        string ms_file_name;
        string ms_error_message;
        XmlDocument mo_document;

        public CXMLParams(string s_file_name)
        {
            // The defaults are set before the load, so a value not yet reached when loading fails
            // keeps its default, while a value read before the failure keeps what was read.
            ms_file_name = s_file_name;
            PortName = "/dev/ttyUSB0";
            BaudRate = 57600;
            DataBase = "AnalogValues.mdf";

            try
            {
                mo_document = new XmlDocument();
                mo_document.Load(ms_file_name);
                XmlElement o_root = mo_document.DocumentElement;
                PortName = o_root["PortName"].InnerText;
                BaudRate = XmlConvert.ToInt32(o_root["BaudRate"].InnerText);
                DataBase = o_root["DataBase"].InnerText;
                ms_error_message = "OK";
            }
            catch (Exception ex)
            {
                ms_error_message = ex.Message;
            }
        }

        public string PortName { get; set; }

        public int BaudRate { get; set; }

        // the data base file
        public string DataBase { get; set; }

        public string LoadProperties(CADCParams[] ao_adc_params)
        {
            // After a failed load every channel keeps the values it already had.
            if ("OK" != ms_error_message)
            {
                return ms_error_message;
            }

            try
            {
                // Channel i reads element ADCi. A missing element or attribute throws, and any
                // channels before that one have already been overwritten when the message comes
                // back.
                for (int i = 0; i < ao_adc_params.Length; i++)
                {
                    XmlElement o_channel = mo_document.DocumentElement["ADC" + i.ToString()];
                    ao_adc_params[i].Name = o_channel.GetAttribute("Name");
                    ao_adc_params[i].Max = XmlConvert.ToSingle(o_channel.GetAttribute("Max"));
                    ao_adc_params[i].Min = XmlConvert.ToSingle(o_channel.GetAttribute("Min"));
                    ao_adc_params[i].Interval = XmlConvert.ToUInt32(o_channel.GetAttribute("Interval"));
                    ao_adc_params[i].Status = XmlConvert.ToBoolean(o_channel.GetAttribute("Status"));
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            return "OK";
        }

        public void SaveProperties(CADCParams[] ao_adc_params)
        {
            // XmlConvert writes numbers and booleans in invariant form, so 2.5 is written as "2.5"
            // and loads back under any locale. mo_document is not replaced, so LoadProperties on
            // this same instance still reads what the constructor loaded.
            XmlDocument o_document = new XmlDocument();
            o_document.AppendChild(o_document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement o_root = o_document.CreateElement("StoreAnalogValues");
            o_document.AppendChild(o_root);
            o_root.AppendChild(o_document.CreateElement("PortName")).InnerText = PortName;
            o_root.AppendChild(o_document.CreateElement("BaudRate")).InnerText = XmlConvert.ToString(BaudRate);
            o_root.AppendChild(o_document.CreateElement("DataBase")).InnerText = DataBase;

            for (int i = 0; i < ao_adc_params.Length; i++)
            {
                XmlElement o_channel = o_document.CreateElement("ADC" + i.ToString());
                o_channel.SetAttribute("Name", ao_adc_params[i].Name);
                o_channel.SetAttribute("Max", XmlConvert.ToString(ao_adc_params[i].Max));
                o_channel.SetAttribute("Min", XmlConvert.ToString(ao_adc_params[i].Min));
                o_channel.SetAttribute("Interval", XmlConvert.ToString(ao_adc_params[i].Interval));
                o_channel.SetAttribute("Status", XmlConvert.ToString(ao_adc_params[i].Status));
                o_root.AppendChild(o_channel);
            }
            o_document.Save(ms_file_name);
        }
    }
}
