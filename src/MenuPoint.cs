using UnityEngine;

/// <summary>
/// One menu point, named after its command; the mouse over it and a click reach MenuLogic.
/// </summary>
[System.Serializable]
public class MenuPoint : MonoBehaviour {

	public virtual void OnMouseOver() {
		Menu().DoCommand(name, false);
	}

	public virtual void OnMouseDown() {
		Menu().DoCommand(name, true);
	}

	private MenuLogic Menu() {
		return (MenuLogic)GameObject.Find("MenuLogic").GetComponent("MenuLogic");
	}

	public virtual void Main() { }
}
