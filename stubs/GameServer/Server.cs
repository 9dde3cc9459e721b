// Stand-in for the game server (not the real one): one player whose credit a setting gives, plays
// drawn when a drawbet asks for the open one, tickets kept in memory, form POSTs answered in JSON
// on the loopback address a setting gives.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server : IDisposable
    {
        private class Play
        {
            public int number;
            public DateTime opened;
            public string digits;
            public int bonus;
            public DateTime draw => opened.AddSeconds(120);
        }

        private class Ticket
        {
            public string id;
            public Play play;
            public Dictionary<string, List<int>> bets;
            public int total, win, auto_claim;
            public DateTime time = DateTime.Now;
            public string status = "pending";
        }

        private readonly HttpListener listener = new HttpListener();
        private readonly System.Random random = new System.Random();
        private readonly List<Play> plays = new List<Play>();
        private readonly List<Ticket> tickets = new List<Ticket>();
        private int credit;

        /// <summary>Draws six plays for the history, opens the seventh and listens at url.</summary>
        public Server(string url, int credit)
        {
            this.credit = credit;
            for (int i = 1; i <= 7; i++)
            {
                plays.Add(new Play { number = i, opened = DateTime.Now.AddSeconds((i - 7) * 120) });
            }
            plays.Take(6).ToList().ForEach(Draw);

            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }

                NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                string api = context.Request.Url.AbsolutePath.Split('/').Last();
                byte[] body;
                try
                {
                    lock (this) { body = JsonSerializer.SerializeToUtf8Bytes(Answer(api, form)); }
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 400;
                    body = Encoding.UTF8.GetBytes(e.Message);
                }
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        }

        private object Answer(string api, NameValueCollection form)
        {
            Play open = plays.Last();
            Ticket ticket = tickets.FirstOrDefault(t => t.id == form["ticket"]);
            switch (api)
            {
                case "start":
                    return History(new Dictionary<string, object>
                    {
                        ["usercredit"] = credit.ToString(),
                        ["tripple_gameplay"] = open.number,
                        ["tripple_gametime"] = Math.Clamp((int)(DateTime.Now - open.opened).TotalSeconds, 0, 119),
                        ["tripple_win_position"] = plays[^2].digits,
                        ["tripple_doublebonus"] = plays.Where(p => p.digits != null).Reverse().Select(p => p.bonus)
                    });
                case "balance":
                    return new { credit = credit.ToString() };
                case "placebet":
                    return PlaceBet(open, form);
                case "drawbet":
                    Play play = plays.First(p => p.number == int.Parse(form["game_play"]));
                    if (play == open)
                    {
                        Draw(play);
                        plays.Add(new Play { number = play.number + 1, opened = DateTime.Now });
                    }
                    return History(new Dictionary<string, object>
                    {
                        ["tripple_winnumber"] = play.digits,
                        ["tripple_doublebonus"] = play.bonus,
                        ["tripple_winamount"] = tickets.Where(t => t.play == play).Sum(t => t.win),
                        ["usercredit"] = credit.ToString(),
                        ["gameplay"] = play.number
                    });
                case "history":
                    return Info(tickets.Where(t => Dated(t.time, form)).Select(Row));
                case "unclaimed":
                    return Info(tickets.Where(t => t.status == "won").Select(Row));
                case "result":
                    return Info(plays.Where(p => p.digits != null && Dated(p.draw, form)).Reverse().Select(p => $"{p.number} {p.draw:HH:mm} {p.digits} {p.bonus}X"));
                case "report":
                    List<Ticket> sold = tickets.Where(t => Dated(t.time, form)).ToList();
                    int played = sold.Sum(t => t.total), won = sold.Sum(t => t.win), cancelled = sold.Where(t => t.status == "cancelled").Sum(t => t.total);
                    return Info(new[] { $"play {played}", $"win {won}", $"claim {sold.Where(t => t.status == "claimed").Sum(t => t.win)}", $"cancel {cancelled}", $"net {played - cancelled - won}" });
                case "claimall":
                    List<Ticket> unclaimed = tickets.Where(t => t.status == "won").ToList();
                    unclaimed.ForEach(Claim);
                    return unclaimed.Count == 0 ? Refuse("No unclaimed ticket") : Info(unclaimed.Select(Row), true);
                case "details":
                    return ticket == null ? Refuse("Ticket not found") : Info(new[] { Row(ticket) }.Concat(ticket.bets.SelectMany(bet => bet.Value.Select((stake, i) =>
                        stake == 0 ? null : (bet.Key == "singleBet" ? $"single {i}" : bet.Key == "doubleBet" ? $"double {i:D2}" : $"triple {bet.Key[3]}{i:D2}") + $": {stake}"))
                        .Where(row => row != null)));
                case "claim":
                    if (ticket == null || ticket.status != "won")
                    {
                        return Refuse(ticket == null ? "Ticket not found" : "No unclaimed win");
                    }
                    Claim(ticket);
                    return Info(new[] { Row(ticket) }, true);
                case "cancel":
                    if (ticket == null || ticket.status != "pending")
                    {
                        return Refuse(ticket == null ? "Ticket not found" : ticket.status == "cancelled" ? "Ticket already cancelled" : "Play already drawn");
                    }
                    ticket.status = "cancelled";
                    credit += ticket.total;
                    return Info(new[] { Row(ticket) }, true);
                default:
                    throw new InvalidOperationException("No such api: " + api);
            }
        }

        /// <summary>
        /// Takes a bet on the open play alone, when something is staked and the credit covers it.
        /// </summary>
        private object PlaceBet(Play open, NameValueCollection form)
        {
            Ticket ticket = new Ticket
            {
                play = open,
                bets = JsonSerializer.Deserialize<Dictionary<string, List<int>>>(form["bets"]),
                auto_claim = int.Parse(form["auto_claim"])
            };
            ticket.total = ticket.bets.Values.Sum(stakes => stakes.Sum());

            string refusal = int.Parse(form["game_play"]) != open.number ? "Bet Expired" : ticket.total <= 0 ? "Empty Bet" : ticket.total > credit ? "Not enough credit" : null;
            if (refusal != null)
            {
                return new { status = false, message = refusal, credit = credit.ToString() };
            }

            credit -= ticket.total;
            ticket.id = (100001 + tickets.Count).ToString();
            tickets.Add(ticket);
            return new
            {
                status = true,
                message = "",
                credit = credit.ToString(),
                unique_id = ticket.id,
                tripple_drawtime = open.draw.ToString("yyyy-MM-dd HH:mm:ss"),
                tripple_bettime = ticket.time.ToString("yyyy-MM-dd HH:mm:ss"),
                tripple_totalbet = ticket.total.ToString()
            };
        }

        private void Claim(Ticket ticket)
        {
            ticket.status = "claimed";
            credit += ticket.win;
        }

        private static bool Dated(DateTime time, NameValueCollection form)
        {
            string day = time.ToString("yyyy-MM-dd");
            return string.CompareOrdinal(day, form["start_date"]) >= 0 && string.CompareOrdinal(day, form["end_date"]) <= 0;
        }

        private static string Row(Ticket ticket)
        {
            return $"{ticket.id} play {ticket.play.number} staked {ticket.total} won {ticket.win} {ticket.status}";
        }

        private object Info(IEnumerable<string> rows, bool withCredit = false)
        {
            return new { status = true, message = "", credit = withCredit ? credit.ToString() : "", rows };
        }

        private static object Refuse(string message)
        {
            return new { status = false, message, credit = "", rows = new string[0] };
        }

        /// <summary>Adds the drawn plays to a reply, newest first.</summary>
        private Dictionary<string, object> History(Dictionary<string, object> reply)
        {
            List<Play> drawn = plays.Where(p => p.digits != null).Reverse().ToList();
            reply["tripple_history_draw_time"] = drawn.Select(p => p.draw.ToString("HH:mm"));
            reply["tripple_history_tripples"] = drawn.Select(p => int.Parse(p.digits));
            reply["tripple_history_doubles"] = drawn.Select(p => int.Parse(p.digits.Substring(1)));
            reply["tripple_history_singles"] = drawn.Select(p => p.digits[2] - '0');
            return reply;
        }

        /// <summary>
        /// Draws xyz with a bonus of 1 or 2 and settles the play's tickets: a win is
        /// (single[z]·9 + double[yz]·90 + triple x[yz]·900)·bonus, credited at once with auto claim 2.
        /// </summary>
        private void Draw(Play play)
        {
            play.digits = random.Next(1000).ToString("D3");
            play.bonus = random.Next(1, 3);
            int x = play.digits[0] - '0', yz = int.Parse(play.digits.Substring(1)), z = yz % 10;

            foreach (Ticket ticket in tickets.Where(t => t.play == play && t.status == "pending"))
            {
                ticket.win = (ticket.bets["singleBet"][z] * 9 + ticket.bets["doubleBet"][yz] * 90 + ticket.bets["bet" + x][yz] * 900) * play.bonus;
                ticket.status = ticket.win == 0 ? "lost" : ticket.auto_claim == 2 ? "claimed" : "won";
                if (ticket.status == "claimed")
                {
                    credit += ticket.win;
                }
            }
        }
    }
}
