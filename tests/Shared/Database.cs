using System;
using System.Diagnostics;
using System.IO;

// Every test shares the one local database, so none runs beside another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a fresh `garvira` database: the schema from db/garvira.sql and the test's rows.
/// </summary>
internal static class Database
{
    internal static readonly string Root = FindRoot();

    private static string FindRoot()
    {
        var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "db", "garvira.sql")))
            dir = dir.Parent;
        return dir.FullName;
    }

    internal static void Reset(string rows = "")
    {
        Run("DROP DATABASE IF EXISTS garvira; CREATE DATABASE garvira;", null);
        Run(File.ReadAllText(Path.Combine(Root, "db", "garvira.sql")), "garvira");
        Run(rows, "garvira");
    }

    /// <summary>Runs SQL with the mysql client and returns what it prints (tab-separated rows).</summary>
    internal static string Run(string sql, string database = "garvira")
    {
        var info = new ProcessStartInfo("mysql", "-h127.0.0.1 -ugarvira -pgarvira -N -B " + (database ?? ""))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        using (var process = Process.Start(info))
        {
            process.StandardInput.Write(sql);
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            string error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new InvalidOperationException(error);
            return output.Trim();
        }
    }
}
