/*
 * Serializable customer record kept in an area's lists. GenerateNewData gives it a gender-matched
 * name, an age from 21 up to but excluding npc.maxAge, and zero trust.
 */
using dalreno;
using System;
using UnityEngine;

[Serializable]
public class CustomerInfo
{
	public string npcName = string.Empty;

	public string prefabName;

	public int npcAge;

	public int npcTrust;

	public float lastDeal;

	public bool isSpecial;

	public CustomerInfo GenerateNewData(NPCCustomer npc)
	{
		npcName = NameGenerator.Instance.GetName(npc.settings.isMale);
		npcAge = UnityEngine.Random.Range(21, npc.maxAge);
		npcTrust = 0;
		return this;
	}
}
