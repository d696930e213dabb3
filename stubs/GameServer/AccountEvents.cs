// Stand-in server: an account's part in the events: the month's sign-in days, today's login award, gift codes used.
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public partial class Account
    {
        public int signedDays;          // bit d: day d of this month signed
        public int signs;               // signs this month
        public DateTime loginAwardTaken;
        public readonly List<string> giftCodes = new List<string>();

        public bool SignedToday(DateTime today)
        {
            return (signedDays & (1 << today.Day)) != 0;
        }

        /// <summary>The days of the month before today left unsigned (a make-up sign can take them).</summary>
        public int MissedDays(DateTime today)
        {
            int missed = 0;
            for (int d = 1; d < today.Day; d++)
            {
                missed += (signedDays & (1 << d)) == 0 ? 1 : 0;
            }
            return missed;
        }

        /// <summary>The sign-in event's user row as UserEventData reads it: "4~id~missed~days~0 (signed today) or 1~signs".</summary>
        public string SignRow(int eventId, DateTime today)
        {
            return "4~" + eventId + "~" + MissedDays(today) + "~" + signedDays + "~" + (SignedToday(today) ? "0" : "1") + "~" + signs;
        }

        /// <summary>The login award's user row: "3~id~1" while today's award waits, "3~id~" once taken.</summary>
        public string LoginAwardRow(int eventId, DateTime today)
        {
            return "3~" + eventId + "~" + (loginAwardTaken.Date == today.Date ? string.Empty : "1");
        }
    }
}
