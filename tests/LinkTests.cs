/*
 * Each button handler is called, and the one OpenURL line it prints is checked.
 */
using Xunit;

public class LinkTests : EngineTest
{
	[Fact]
	public void EachButtonOpensItsPage()
	{
		LinkHandler links = Add<LinkHandler>();
		Assert.Equal("OpenURL https://www.heritage-society.example/", Output(links.GoToWhitehouse).Trim());
		Assert.Equal("OpenURL http://www.app-maker.example/", Output(links.GoToNexus).Trim());
	}
}
