// Stand-in for Windows' regedit.exe, so that the program's registry export runs under Mono.
// Only "regedit.exe /e FILE KEY": writes the values of KEY (under HKEY_LOCAL_MACHINE) to FILE as .reg text.
// stubs/start.sh builds it into run/, the program's working folder, where Mono looks for it.
using System;
using System.IO;
using System.Text;
using Microsoft.Win32;

static class Regedit
{
    static int Main(string[] args)
    {
        if (args.Length != 3 || args[0] != "/e")
        {
            Console.Error.WriteLine("regedit stand-in: only /e FILE KEY is served");
            return 1;
        }
        string keyName = args[2];
        RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName.Substring(keyName.IndexOf('\\') + 1));
        if (key == null)
        {
            Console.Error.WriteLine("regedit stand-in: key not found - " + keyName);
            return 1;
        }
        StringBuilder reg = new StringBuilder("Windows Registry Editor Version 5.00\r\n\r\n[" + keyName + "]\r\n");
        foreach (string name in key.GetValueNames())
        {
            object value = key.GetValue(name);
            reg.Append(name == "" ? "@" : quote(name)).Append("=");
            reg.Append(value is int ? "dword:" + ((int)value).ToString("x8") : quote(value.ToString())).Append("\r\n");
        }
        key.Close();
        File.WriteAllText(args[1], reg.ToString(), Encoding.Unicode);
        return 0;
    }

    static string quote(string text)
    {
        return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
    }
}
