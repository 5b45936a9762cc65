// Stand-in for Rewired's input API: one Player per id, whose axes the host sets and whose motor levels are kept.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        public static readonly PlayerList players = new PlayerList();
    }

    public class PlayerList
    {
        readonly Dictionary<int, Player> byId = new Dictionary<int, Player>();
        public Player GetPlayer(int playerId) => byId.TryGetValue(playerId, out var p) ? p : byId[playerId] = new Player();
    }

    public class Player
    {
        public readonly float[] axes = new float[2], vibration = new float[2];
        public float GetAxis(int actionId) => axes[actionId];
        public void SetVibration(int motorIndex, float motorLevel, float duration) => vibration[motorIndex] = motorLevel;
        public void StopVibration() => Array.Clear(vibration);
    }
}
