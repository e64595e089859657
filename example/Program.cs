/*
 * Entry point: builds a servlet host from the settings file, maps servlet names to servlet objects
 * and command names to factories, then listens on the port given as the first argument.
 */
using System;
using System.IO;
using System.Threading;
using com.quavanex.catjsystem;
using com.quavanex.catjsystem.catjsyenv;
using com.quavanex.catjdialog;
using com.quavanex.catjdialog.catjdghtml;

// The start: loads the settings, registers the servlets and the application's commands, listens.
public static class Program
{
    public static CATServletHost CreateHost()
    {
        // The settings are read from settings/CATSettings.txt beside the executable, not from the
        // working directory.
        CATServletHost host = new CATServletHost(CATEnvironment.load(Path.Combine(AppContext.BaseDirectory, "settings", "CATSettings.txt")));
        host.register("html", new CATHTMLServlet());
        host.register("css", new CATCSSServlet());
        host.register("draw", new CATDrawServlet());
        host.register("htmlmenu", new CATMenuServlet());
        host.register("tree", new CATTreeServlet());
        host.register("hcb", new CATHTMLCallbackServlet());
        host.register("uploadhtml", new CATHTMLUploadServlet());
        host.register("kill", new CATKillServlet());
        host.register("file", new CATFileServlet());
        host.register("logout", new CATLogoutServlet());
        host.register("upload2", new CATUploadServlet());
        // the application's own servlets: images of the generated-image widget, the example portal
        // page (portlet helper), the pages the browser and URL windows show
        host.register("widgetimage", new WidgetImageServlet());
        host.register("portal", new PortalServlet());
        // "page" is the name behind the "/page/..." URLs that the browser's content frame and the
        // URL window load.
        host.register("page", new ContainersCommand.PageServlet());

        // the application's commands
        CATDocumentManager.registerCommand("Widgets", WidgetsCommand.create);
        CATDocumentManager.registerCommand("Table", TableCommand.create);
        CATDocumentManager.registerCommand("Home", HomeCommand.create);
        CATDocumentManager.registerCommand("Tree", TreeCommand.create);
        CATDocumentManager.registerCommand("Async", SessionCommands.createAsync);
        CATDocumentManager.registerCommand("Upload", SessionCommands.createUpload);
        CATDocumentManager.registerCommand("Session", SessionCommands.createSession);
        CATDocumentManager.registerCommand("Helpers", SessionCommands.createHelpers);
        CATDocumentManager.registerCommand("Tabs", ContainersCommand.tabs);
        CATDocumentManager.registerCommand("Wizard", ContainersCommand.wizard);
        CATDocumentManager.registerCommand("WebPart", ContainersCommand.webPart);
        CATDocumentManager.registerCommand("WorkArea", ContainersCommand.workArea);
        // AreaList, AreaDetail, Note and Helpers are also started by name from code, so these
        // names must match those strings.
        CATDocumentManager.registerCommand("AreaList", ContainersCommand.areaList);
        CATDocumentManager.registerCommand("AreaDetail", ContainersCommand.areaDetail);
        CATDocumentManager.registerCommand("Browser", ContainersCommand.browser);
        CATDocumentManager.registerCommand("Viewer", ContainersCommand.viewer);
        CATDocumentManager.registerCommand("Windows", ContainersCommand.windows);
        CATDocumentManager.registerCommand("Note", ContainersCommand.note);
        // A dialog frame's Options link stacks the command of this name, so this registration
        // makes it show the options box.
        CATDocumentManager.registerCommand("CATJadOptions", ContainersCommand.options);
        return host;
    }

    public static void Main(string[] args)
    {
        // args[0] must be present and an integer, or the index or int.Parse throws before the host
        // is built.
        int port = int.Parse(args[0]);
        CreateHost().listen(port);
        Console.WriteLine("Listening on http://127.0.0.1:" + port + "/html");
        // listen has already returned, so Main blocks here forever instead of ending.
        Thread.Sleep(Timeout.Infinite);
    }
}
