using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Prints tickets. The kiosk printer is a device; the file <persistentDataPath>/<unique_id>.txt stands for it.
/// </summary>
public class TicketManager
{
    public static TicketManager instance = new TicketManager();

    public IEnumerator PrintTicket(string ticket, string unique_id, bool print)
    {
        if (print)
        {
            File.WriteAllText(Path.Combine(Application.persistentDataPath, unique_id + ".txt"), ticket);
        }
        yield return null;
    }
}
