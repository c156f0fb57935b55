// Stand-in for the authoring server's proxy library (ASProxy): its GUID type, the four fields of a
// Windows GUID.
namespace ASProxy
{
    public class LGuid
    {
        private uint m_data1;
        private ushort m_data2;
        private ushort m_data3;
        private byte[] m_data4 = new byte[8];

        public uint GetData1() { return m_data1; }
        public ushort GetData2() { return m_data2; }
        public ushort GetData3() { return m_data3; }
        public byte[] GetData4() { return m_data4; }

        public void SetData1(uint data1) { m_data1 = data1; }
        public void SetData2(ushort data2) { m_data2 = data2; }
        public void SetData3(ushort data3) { m_data3 = data3; }
        public void SetData4(byte[] data4) { m_data4 = data4; }
    }
}
