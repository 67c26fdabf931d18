/*
 * Plain holder for two pet version numbers and a local-deletion flag.
 */
using UnityEngine;
using LuaInterface;

using CallBack;

public class PublicData {


	public int serverPetVersion = 1;
	public int localPetVersion = 2;
	public bool isNeedDeletLocal = false;

}


namespace GameUtil
{
}
