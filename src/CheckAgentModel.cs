/*
 * Serializable agent-check response with error, message and a level-and-userId payload.
 */
using System;

[Serializable]
public class MCheckAgent
{
	public int error;
	public string message;
	public MCheckAgentLevel data;
}

[Serializable]
public class MCheckAgentLevel
{
	public int level;
	public string userId;
}
