using System;
using Xunit;
using Xunit.Abstractions;

public class TreeMenuTests
{
    private readonly ITestOutputHelper _out;
    public TreeMenuTests(ITestOutputHelper o) { _out = o; }

    [Fact]
    public void Scratch()
    {
        Client c = new Client();
        var r = c.Get("/html/Tree");
        _out.WriteLine(r.status + " " + r.text());
    }
}
