using UnityEngine;
using System.Reflection;

public class RiderMakerScript : PimpedMonoBehaviour 
{
	GameObject fbxToTurnIntoRider;
	
	[Tooltip("The skeletal system with all our ragdoll stuff and other objects.  We'll copy all of this stuff over to the new character that we base on our fbx.")]
	public GameObject originalRootSkeleton;
	
	public GameObject MakeNewRider(GameObject newRiderFbx)
	{
		fbxToTurnIntoRider = newRiderFbx;
		
		if (fbxToTurnIntoRider)
		{
			fbxToTurnIntoRider = Instantiate(fbxToTurnIntoRider, transform.position, transform.rotation) as GameObject;
			
			GiveFbxObjectsAppropriateLayers();
			
			CopyTopLevelComponents();
			TransferOverChildObjects();
			
			CopyRemaingComponents();
			MakeAllComponentReferencesLocalToNewCharacter();
			MakeAllGameObjectReferencesLocalToNewCharacter();
			
			Destroy(gameObject);
			return fbxToTurnIntoRider;
		}

		Debug.Log("WARNING!!!! Your rider maker (blank canvas) prefab doesn't have an fbx assigned!!",gameObject);
		return null;
	}
	
	void GiveFbxObjectsAppropriateLayers()
	{
		fbxToTurnIntoRider.layer = gameObject.layer;
		
		Transform[] originalSkelehtonTransforms = originalRootSkeleton.GetComponentsInChildren<Transform>();
		Transform[] fbxTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
		
		string[] fbxNames = new string[fbxTransforms.Length];
		for (int i = 0; i < fbxTransforms.Length; i++)
		{
			fbxNames[i] = fbxTransforms[i].name;
		}
		
		foreach (Transform x in originalSkelehtonTransforms)
		{
			int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, x.name);

			if (index != -1)
			{
				fbxTransforms[index].gameObject.layer = x.gameObject.layer;
			}
		}
	}

	void CopyTopLevelComponents()
	{
		string fbxName = fbxToTurnIntoRider.name;
		DestroyImmediate(fbxToTurnIntoRider.GetComponent<Animator>());
		
		CopyComponents(GetComponents<Component>(), fbxToTurnIntoRider);
		
		fbxToTurnIntoRider.name = fbxName;
	}
	
	void TransferOverChildObjects()
	{
		Transform[] originalSkelehtonTransforms = originalRootSkeleton.GetComponentsInChildren<Transform>();
		Transform[] fbxTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
		
		string[] fbxNames = new string[fbxTransforms.Length];
		for (int i = 0; i < fbxTransforms.Length; i++)
		{
			fbxNames[i] = fbxTransforms[i].name;
		}
		
		foreach (Transform x in originalSkelehtonTransforms)
		{
			if (!RRStaticFunctions.IsValueInArray(fbxNames, x.name))
			{
				int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, x.parent.name);
				if (index != -1)
				{
					Vector3 xLocalPos = x.localPosition;
				
					x.parent = fbxTransforms[index];
			
					x.localPosition = xLocalPos;
				}
			}
		}
	}
	
	void CopyRemaingComponents()
	{
		Transform[] originalSkelehtonTransforms = originalRootSkeleton.GetComponentsInChildren<Transform>();
		Transform[] fbxTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
		
		string[] fbxNames = new string[fbxTransforms.Length];
		for (int i = 0; i < fbxTransforms.Length; i++)
		{
			fbxNames[i] = fbxTransforms[i].name;
		}
		
		foreach (Transform x in originalSkelehtonTransforms)
		{
			int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, x.name);
			
			if (index != -1)
			{
				CopyComponents(x.GetComponents<Component>(), fbxTransforms[index].gameObject);
			}
		}
	}

	void MakeAllComponentReferencesLocalToNewCharacter()
	{
		Transform[] fbxTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
		
		string[] fbxNames = new string[fbxTransforms.Length];
		for (int i = 0; i < fbxTransforms.Length; i++)
		{
			fbxNames[i] = fbxTransforms[i].name;
		}
		
		Component[] riderFbxComponents = fbxToTurnIntoRider.GetComponentsInChildren<Component>();
		
		foreach (Component x in riderFbxComponents)
		{
			FieldInfo[] fields = x.GetType().GetFields();
			PropertyInfo[] properties = x.GetType().GetProperties();
			
			foreach (FieldInfo y in fields)
			{
				System.Type yy = y.FieldType;
				if (yy.IsSubclassOf(typeof(Component)) || yy.IsSubclassOf(typeof(Behaviour)))
				{
					if (y.GetValue(x) as Component != null)
					{
						string objectName = (y.GetValue(x) as Component).gameObject.name;
				
						int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
				
						if (index != -1)
						{
							y.SetValue(x, fbxTransforms[index].GetComponent(yy));
					
						}
						else if (objectName == gameObject.name)//HACK!
						{
							y.SetValue(x, fbxToTurnIntoRider.GetComponent(yy));
					
						}
					}
				}
				else if (yy.BaseType == typeof(System.Array))
				{
					System.Array yyy = (System.Array)y.GetValue(x);
					if (yyy != null && yyy.Length > 0)
					{
						System.Type yyyy = yy.GetElementType();
				
						if (yyyy.IsSubclassOf(typeof(Component)) || yyyy.IsSubclassOf(typeof(Behaviour)))
						{
							for (int i = 0; i < yyy.Length; i++)
							{
								if (yyy.GetValue(i) != null)
								{
									string objectName = (yyy.GetValue(i) as Component).gameObject.name;
						
									int index = 
										RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
						
									if (index != -1)
									{
										yyy.SetValue(fbxTransforms[index].GetComponent(yyyy), i);
									}
								}
							}
					
							y.SetValue(x, yyy);
						}
					}
				}
			}
			
			foreach (PropertyInfo y in properties)
			{	
				System.Type yy = y.PropertyType;
				
				if (yy.IsSubclassOf(typeof(Component)) && y.GetValue(x,null) as Component != null)
				{
					string objectName = (y.GetValue(x,null) as Component).gameObject.name;
				
					int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
			
					if (index != -1)
					{
						if (y.GetSetMethod() != null)
						{
							y.SetValue(x, fbxTransforms[index].GetComponent(yy), null);
						}
					}
					else if (objectName == gameObject.name && y.GetSetMethod() != null)//HACK!
					{
						y.SetValue(x, fbxToTurnIntoRider.GetComponent(yy), null);
					}
				}
			}
		}
	}
	
	void MakeAllGameObjectReferencesLocalToNewCharacter()
	{
		Transform[] fbxTransforms = fbxToTurnIntoRider.GetComponentsInChildren<Transform>();
		
		string[] fbxNames = new string[fbxTransforms.Length];
		for (int i = 0; i < fbxTransforms.Length; i++)
		{
			fbxNames[i] = fbxTransforms[i].name;
		}
		
		Component[] riderFbxComponents = fbxToTurnIntoRider.GetComponentsInChildren<Component>();
		
		foreach (Component x in riderFbxComponents)
		{
			FieldInfo[] fields = x.GetType().GetFields();
			PropertyInfo[] properties = x.GetType().GetProperties();
			
			foreach (FieldInfo y in fields)
			{
				System.Type yy = y.FieldType;
				if (yy == typeof(GameObject))
				{
					if ((y.GetValue(x) as GameObject) != null)
					{
						string objectName = (y.GetValue(x) as GameObject).name;
				
						int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
				
						if (index != -1)
						{
							y.SetValue(x, fbxTransforms[index].gameObject);
					
						}
						else if (objectName == gameObject.name)//HACK!
						{
							y.SetValue(x, fbxToTurnIntoRider.gameObject);
					
						}
					}
				}
				else if (yy.BaseType == typeof(System.Array))
				{
					System.Array yyy = (System.Array)y.GetValue(x);
					if (yyy != null && yyy.Length > 0)
					{
						System.Type yyyy = yy.GetElementType();
				
						if (yyyy == typeof(GameObject))
						{
							for (int i = 0; i < yyy.Length; i++)
							{
								if (yyy.GetValue(i) != null)
								{
									string objectName = (yyy.GetValue(i) as GameObject).name;
						
									int index = 
										RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
						
									if (index != -1)
									{
										yyy.SetValue(fbxTransforms[index].gameObject, i);
									}
								}
							}
					
							y.SetValue(x, yyy);
						}
					}
				}
			}
			
			foreach (PropertyInfo y in properties)
			{	
				System.Type yy = y.PropertyType;
				
				if (yy == typeof(GameObject) && y.GetValue(x,null) as GameObject != null)
				{
					string objectName = (y.GetValue(x,null) as GameObject).name;
				
					int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
			
					if (index != -1)
					{
						if (y.GetSetMethod() != null)
						{
							y.SetValue(x, fbxTransforms[index].gameObject, null);
						}
					}
					else if (objectName == gameObject.name && y.GetSetMethod() != null)//HACK!
					{
						y.SetValue(x, fbxToTurnIntoRider, null);
					}
				}
			}
		}
	}
	
	
	void CopyComponents(Component[] originalComponents, GameObject destination)
	{
		for (int i = 0; i < originalComponents.Length; i++)
		{
			if (!(originalComponents[i] is RiderMakerScript) &&
				 originalComponents[i].GetType() != typeof(Transform))
			{
				System.Type type = originalComponents[i].GetType(); 
				
				Component copy = destination.AddComponent(type);
				
				FieldInfo[] fields = type.GetFields();
				foreach (FieldInfo field in fields)
				{
					field.SetValue(copy, field.GetValue(originalComponents[i]));
				}
			
				PropertyInfo[] properties = type.GetProperties();
				foreach (PropertyInfo property in properties)
				{
					if (property.GetSetMethod() != null)
					{
						if (originalComponents[i] is Animator)
						{
							(originalComponents[i] as Animator).StartPlayback();
						}
						
						System.Object tempObjectHolder = 
							property.GetValue(originalComponents[i], null);
			
						property.SetValue(copy, tempObjectHolder, null);
					}
				}
			}
		}
	}
}
