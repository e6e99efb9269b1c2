using JALMEDEX;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void TheGameStartsFromTheLauncher( )
    {
        StartGame( );
        Assert.True( Window< WndHud >.Exist );
        Assert.True( Window< WndHud >.Instance.att_main_obj.activeSelf );
    }
}
