/*
 * A sub-stage that supplies the custom part table and selection and disappear objects, and
 * finishes creation.
 */
using UnityEngine;
using GameDefine;
using GameMessage;

public interface ISubStageNeedCreate
{
	NrTableMonarchCustomPart GetCustomPartTable();

    void FinishCreateChar();

	GameObject GetMonarchSelectPT();
	GameObject GetMonarchdisappearEffect();
}
