/*
 * Stage record holding a mission id and its star count.
 */
using UnityEngine;
using Assets.Scripts.Config;

///闯关记录数据
///============================================================================
class TollGateItemRet
{
	public int mission_id;
	public int star;
}
