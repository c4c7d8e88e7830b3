/*
 * Feeds a sample pad-attach config to AttachConfigParser line by line and checks what lands in
 * PADATTACHDATA.
 */
using Xunit;

public class AttachConfigParserTests
{
	[Fact]
	public unsafe void ParseFillsEachControllerFromItsFirstValueLine()
	{
		PADATTACHDATA data = new PADATTACHDATA();
		AttachConfigParser parser = new AttachConfigParser(&data);
		string config = "# pad attach\nXBoxController4\n:Controller1\n0123456789ABCDEF0011223344556677\n:Controller2\nXBoxController2\nXBoxController3";
		foreach (string line in config.Split('\n'))
		{
			Assert.True(parser.Parse(line));
		}
		uint* guid1 = (uint*)data.guidController1;
		uint* guid2 = (uint*)data.guidController2;
		// Each run of eight hex digits becomes one 32-bit word, in order.
		Assert.Equal(new uint[] { 0x01234567u, 0x89ABCDEFu, 0x00112233u, 0x44556677u }, new uint[] { guid1[0], guid1[1], guid1[2], guid1[3] });
		Assert.Equal(new uint[] { 0u, 0u, 0u, 0u }, new uint[] { guid2[0], guid2[1], guid2[2], guid2[3] });
		// Stays 0 because the XBoxController4 line before any section header is not taken.
		Assert.Equal(0, data.xboxController1);
		// XBoxController2 is Controller2's first value line, stored zero-based as 1;
		// XBoxController3 is ignored.
		Assert.Equal(1, data.xboxController2);
	}
}
