/*
 * Base for option components that store value in one shared file, named from the product name plus
 * _option.es3, with each entry keyed by guid.
 */
using UnityEngine;

/*
 * Optionの基本スクリプト
 */
public class OptionBaseScript<T> : MonoBehaviour
{
    private const string optionFileName = "_option.es3";
    [SerializeField]
    public T value;
    [SerializeField]
    public GlobalVariableBaseScriptableObject<T> globalVariable;

    protected virtual void save()
	{
		MyEasySave<T>.Save(guid,value,Application.productName + optionFileName);
	}

	/// <summary>
	/// Returns false and keeps the current value when no key exists.
	/// </summary>
	protected virtual bool load()
	{
        if (MyEasySave<T>.checkKey(guid, Application.productName + optionFileName))
        {
            value = MyEasySave<T>.Load(guid, Application.productName + optionFileName);
            return true;
        }
		return false;
	}

	public string guid = System.Guid.NewGuid().ToString();
}
