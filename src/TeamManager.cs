/*
 * Owns one EntityTeam per TeamID value and a fixed table of which teams each team treats as
 * enemies, both built once in the constructor. GetTeam and GetEnemyTeams look these up by id. The
 * per-frame update, late update and destroy calls are passed on to every team in the order the
 * teams were created.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class TeamManager : ManagerBase
{
    private Dictionary<int /* teamId */, EntityTeam> teams;
    private List<int /* teamId */> teamList;

    private Dictionary<int /* teamId */, List<EntityTeam>> enemyTeams;

    public TeamManager()
    {
        teams = new Dictionary<int, EntityTeam>();
        teamList = new List<int>();

        enemyTeams = new Dictionary<int, List<EntityTeam>>();

        // Every TeamID value gets its team and an empty enemy list before any AddEnemyTeams call
        // runs, because those calls resolve enemy ids through GetTeam.
        foreach (TeamID teamId in Enum.GetValues(typeof(TeamID)))
        {
            enemyTeams.Add((int)teamId, new List<EntityTeam>());
            AddTeam(teamId);
        }

        // The table is one-directional and not symmetric. FriendlyNeutral lists Enemy, but Enemy's
        // list omits FriendlyNeutral. Enemy and Enemy2 do not list each other, and Neutral has no
        // enemies at all.
        AddEnemyTeams(TeamID.Friendly, (int)TeamID.Enemy, (int)TeamID.Enemy2, (int)TeamID.Hostile, (int)TeamID.Hostile2, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.FriendlyNeutral, (int)TeamID.Enemy, (int)TeamID.Enemy2, (int)TeamID.Hostile, (int)TeamID.Hostile2, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.Enemy, (int)TeamID.Friendly, (int)TeamID.Hostile, (int)TeamID.Hostile2, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.Enemy2, (int)TeamID.Friendly, (int)TeamID.Hostile, (int)TeamID.Hostile2, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.Hostile, (int)TeamID.Friendly, (int)TeamID.Enemy, (int)TeamID.Enemy2, (int)TeamID.Hostile2, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.Hostile2, (int)TeamID.Friendly, (int)TeamID.Enemy, (int)TeamID.Enemy2, (int)TeamID.Hostile, (int)TeamID.HostileNatural);
        AddEnemyTeams(TeamID.HostileNatural, (int)TeamID.Friendly, (int)TeamID.Enemy, (int)TeamID.Enemy2, (int)TeamID.Hostile, (int)TeamID.Hostile2, (int)TeamID.FriendlyNeutral);
        AddEnemyTeams(TeamID.Neutral);
    }

    private void AddTeam(TeamID teamId)
    {
        var team = new EntityTeam(teamId);
        teamList.Add((int)teamId);
        teams.Add((int)teamId, team);
    }

    public EntityTeam GetTeam(TeamID teamId)
    {
        if (teams.ContainsKey((int)teamId))
        {
            return teams[(int)teamId];
        }
        // An unknown id logs an error and falls back to the team keyed 0. If no TeamID value is 0,
        // that indexer throws KeyNotFoundException instead.
        Debug.LogErrorFormat("GetTeam: Couldn't find team: {0}", teamId);
        return teams[0];
    }

    private void AddEnemyTeams(TeamID teamId, params int[] enemyTeamIds)
    {
        var enemyTeamList = enemyTeams[(int)teamId];
        for (int i = 0; i < enemyTeamIds.Length; i++)
        {
            enemyTeamList.Add(GetTeam((TeamID)enemyTeamIds[i]));
        }
    }

    public List<EntityTeam> GetEnemyTeams(TeamID teamId)
    {
        if (enemyTeams.ContainsKey((int)teamId))
        {
            // Returns the stored list itself, so a caller that adds or removes entries changes the
            // enemies every later caller sees.
            return enemyTeams[(int)teamId];
        }
        Debug.LogErrorFormat("GetEnemyTeams: Couldn't find team: {0}", teamId);
        return enemyTeams[0];
    }

    public override void Destroy()
    {
        for (int i = 0; i < teamList.Count; i++)
        {
            GetTeam((TeamID)teamList[i]).Destroy();
        }
    }

    public override void DoUpdate(float dt)
    {
        // Teams are visited in teamList order, which is the order Enum.GetValues produced in the
        // constructor.
        for (int i = 0; i < teamList.Count; i++)
        {
            GetTeam((TeamID)teamList[i]).Update(dt);
        }
    }

    public override void DoLateUpdate(float dt)
    {
        for (int i = 0; i < teamList.Count; i++)
        {
            GetTeam((TeamID)teamList[i]).LateUpdate(dt);
        }
    }
}
