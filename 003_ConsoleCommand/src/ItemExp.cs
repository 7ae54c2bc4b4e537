/*
 * Serializable holder for three float fields (expFrom, expto, speed) with no behavior.
 */
using System;

[Serializable]
public class ItemExp
{
	public float expFrom;

	public float expto;

	public float speed;
}
