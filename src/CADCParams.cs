namespace StoreAnalogValues002
{
    public class CADCParams
    {
        int mi_channel;

        public CADCParams(int i_channel)
        {
            mi_channel = i_channel;
            Name = "ADC" + i_channel.ToString();
            // defaults are 0..5 and 1 second, the same values the settings dialog falls back to
            Max = 5;
            Min = 0;
            Interval = 1;
        }

        public int Channel
        {
            get { return mi_channel; }
        }

        public string Name { get; set; }

        public float Max { get; set; }

        public float Min { get; set; }

        // seconds between two readings of the channel
        public uint Interval { get; set; }

        // channel started
        public bool Status { get; set; }

        // rows stored in the data base
        public uint Count { get; set; }

        // last reading of the 10 bit ADC
        public ushort Value { get; set; }

        // the reading mapped linearly onto Min..Max
        public float Scaled
        {
            // float arithmetic because Max - Min is float; 0 gives Min and 1023 gives Max, e.g.
            // Min -10, Max 10, Value 767 gives -10 + 20 * 767 / 1023 = 4.9951, and readings above
            // 1023 land beyond Max
            get { return Min + (Max - Min) * Value / 1023; }
        }
    }
}
