using UnityEngine;

/// <summary>
/// The scene object "UserPlayState" that PlayCharacter.CheckUserPlayState makes once a stage has
/// loaded: it stands for the user's play state (NrMyCharInfo.m_byUserPlayState, from the server)
/// while the game runs.
/// </summary>
public class NrUserPlayState : MonoBehaviour
{
}
