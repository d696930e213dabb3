// Stand-in server: what a battle adds to an account: experience, and a level for each LEVEL_EXP * level of it; deaths and
// flights (battles left before their end) beside the battles, wins and kills of AccountTasks.cs; the campaign's maps
// and difficulties open, with the best star of each won.
namespace GameServer
{
    using System;
    using System.Collections.Generic;

    public partial class Account
    {
        public const int LEVEL_EXP = 100;
        public const int LAST_DIFFICULTY = 4;

        public long exp;
        public int deaths, flees;
        // campaign map -> difficulty -> best star (-1: open, not won yet); empty: only the client's default map is open
        public readonly SortedDictionary<int, SortedDictionary<int, int>> maps = new SortedDictionary<int, SortedDictionary<int, int>>();

        /// <summary>Adds battle experience, levelling up as it fills; gives the experience the next level needs.</summary>
        public int GainExp(int gained)
        {
            lock (this)
            {
                exp += gained;
                while (exp >= LEVEL_EXP * level)
                {
                    exp -= LEVEL_EXP * level;
                    level++;
                }
                return LEVEL_EXP * level;
            }
        }

        /// <summary>The share of battles won, as the client shows it ("75%").</summary>
        public string WinRate()
        {
            return (battles == 0 ? 0 : wins * 100 / battles) + "%";
        }

        public string FleeRate()
        {
            return (battles == 0 ? 0 : flees * 100 / battles) + "%";
        }

        /// <summary>A campaign map won at a difficulty: its best star, and what that opens as the client's
        /// LobbyUserInfo.SetUnLockNextMap opens it: the next map, after the last the first dungeon, after a dungeon the first
        /// map one difficulty up.</summary>
        public void MapWon(int mapId, int mode, int star)
        {
            Open(RoomMaps.FirstCampaignMap(Room.PVE), 0);
            Open(mapId, mode);
            maps[mapId][mode] = Math.Max(maps[mapId][mode], star);
            if (mapId < 1000)
            {
                Open(mapId == RoomMaps.LastCampaignMap() ? RoomMaps.FirstCampaignMap(Room.PVE_FB) : mapId + 1, mode);
            }
            else if (mode < LAST_DIFFICULTY)
            {
                Open(RoomMaps.FirstCampaignMap(Room.PVE), mode + 1);
            }
        }

        private void Open(int mapId, int mode)
        {
            if (RoomMaps.CampaignKind(mapId) < 0)
            {
                return;
            }
            if (!maps.ContainsKey(mapId))
            {
                maps[mapId] = new SortedDictionary<int, int>();
            }
            if (!maps[mapId].ContainsKey(mode))
            {
                maps[mapId][mode] = -1;
            }
        }

        /// <summary>The open maps as UnlockMap.Split reads them: "(char)(mapId + 128),mode_star:mode_star;...".</summary>
        public string MapRows()
        {
            List<string> rows = new List<string>();
            foreach (KeyValuePair<int, SortedDictionary<int, int>> map in maps)
            {
                List<string> modes = new List<string>();
                foreach (KeyValuePair<int, int> mode in map.Value)
                {
                    modes.Add(mode.Key + "_" + mode.Value);
                }
                rows.Add((char)(map.Key + 128) + "," + string.Join(":", modes));
            }
            return string.Join(";", rows);
        }

        /// <summary>A dungeon is open (the client's isOpenFbMode).</summary>
        public bool DungeonOpen()
        {
            foreach (int mapId in maps.Keys)
            {
                if (RoomMaps.CampaignKind(mapId) == Room.PVE_FB)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
