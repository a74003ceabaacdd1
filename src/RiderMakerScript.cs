/*
 * Builds a rider from an fbx model by grafting onto it the components and extra objects of this
 * template and its originalRootSkeleton. MakeNewRider instantiates the fbx and then works in a
 * fixed order. It sets layers, copies the template's own components to the fbx root, and moves
 * skeleton objects the fbx lacks under same-named fbx parents. It then copies the components of
 * same-named bones and finally repoints public component and GameObject references at the matching
 * objects in the new hierarchy. Matching is by object name throughout, and the template is
 * destroyed once the new root is built.
 */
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
			// The passed asset is replaced by its instance, placed at this template's position and
			// rotation; every later step works on this instance.
			fbxToTurnIntoRider = Instantiate(fbxToTurnIntoRider, transform.position, transform.rotation) as GameObject;
			
			GiveFbxObjectsAppropriateLayers();
			
			CopyTopLevelComponents();
			TransferOverChildObjects();
			
			// This runs after the transfer, so moved objects are no longer under the skeleton and
			// are not copied again. The two remapping passes run last so they see every copied
			// value.
			CopyRemaingComponents();
			MakeAllComponentReferencesLocalToNewCharacter();
			MakeAllGameObjectReferencesLocalToNewCharacter();
			
			// References to this template have been redirected to the fbx root above before the
			// template is destroyed.
			Destroy(gameObject);
			return fbxToTurnIntoRider;
		}

		Debug.Log("WARNING!!!! Your rider maker (blank canvas) prefab doesn't have an fbx assigned!!",gameObject);
		return null;
	}
	
	void GiveFbxObjectsAppropriateLayers()
	{
		// The fbx root takes the template's layer. Each fbx bone takes the layer of its same-named
		// skeleton object, and unmatched bones keep their own layer.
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
		// DestroyImmediate removes the fbx's Animator now rather than at the end of the frame, so
		// it is gone before the template's components are added to the root.
		DestroyImmediate(fbxToTurnIntoRider.GetComponent<Animator>());
		
		CopyComponents(GetComponents<Component>(), fbxToTurnIntoRider);
		
		// Copying settable properties includes Component.name, which renames the GameObject to the
		// template's name, so the fbx name is put back here.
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
		
		// Names are gathered before any move, so a moved object's children are skipped here and
		// travel with their parent. For example, a skeleton object missing from the fbx, whose
		// parent shares a name with an fbx bone, is moved under that bone.
		foreach (Transform x in originalSkelehtonTransforms)
		{
			if (!RRStaticFunctions.IsValueInArray(fbxNames, x.name))
			{
				int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, x.parent.name);
				if (index != -1)
				{
					Vector3 xLocalPos = x.localPosition;
				
					// Setting parent keeps the world position, so the old local offset is
					// reapplied to place the object the same way relative to the fbx bone.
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
			// A bone with a skeleton namesake gets copies of all that namesake's components except
			// Transform and RiderMakerScript.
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
		
		foreach (Component component in riderFbxComponents)
		{
			// GetFields and GetProperties with no flags return only public members, so private
			// fields keep the values copied from the template.
			FieldInfo[] fields = component.GetType().GetFields();
			PropertyInfo[] properties = component.GetType().GetProperties();
			
			foreach (FieldInfo field in fields)
			{
				System.Type fieldType = field.FieldType;
				if (fieldType.IsSubclassOf(typeof(Component)) || fieldType.IsSubclassOf(typeof(Behaviour)))
				{
					if (field.GetValue(component) as Component != null)
					{
						string objectName = (field.GetValue(component) as Component).gameObject.name;
				
						int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
				
						if (index != -1)
						{
							// The replacement is the component of the field's declared type on the
							// same-named object in the new hierarchy; if that object has none, the
							// field becomes null.
							field.SetValue(component, fbxTransforms[index].GetComponent(fieldType));
					
						}
						else if (objectName == gameObject.name)//HACK!
						{
							// The fbx root was renamed back to the fbx name, so a reference to the
							// template is not found in fbxNames. It is pointed at the root
							// instead, which received the template's components.
							field.SetValue(component, fbxToTurnIntoRider.GetComponent(fieldType));
					
						}
					}
				}
				else if (fieldType.BaseType == typeof(System.Array))
				{
					// Only array fields are walked, element by element. Null elements, and
					// elements with no same-named object, keep their values.
					System.Array array = (System.Array)field.GetValue(component);
					if (array != null && array.Length > 0)
					{
						System.Type elementType = fieldType.GetElementType();
				
						if (elementType.IsSubclassOf(typeof(Component)) || elementType.IsSubclassOf(typeof(Behaviour)))
						{
							for (int i = 0; i < array.Length; i++)
							{
								if (array.GetValue(i) != null)
								{
									string objectName = (array.GetValue(i) as Component).gameObject.name;
						
									int index = 
										RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
						
									if (index != -1)
									{
										array.SetValue(fbxTransforms[index].GetComponent(elementType), i);
									}
								}
							}
					
							field.SetValue(component, array);
						}
					}
				}
			}
			
			foreach (PropertyInfo property in properties)
			{	
				System.Type propertyType = property.PropertyType;
				
				if (propertyType.IsSubclassOf(typeof(Component)) && property.GetValue(component,null) as Component != null)
				{
					string objectName = (property.GetValue(component,null) as Component).gameObject.name;
				
					int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
			
					if (index != -1)
					{
						// Read-only properties are skipped, since SetValue needs a setter.
						if (property.GetSetMethod() != null)
						{
							property.SetValue(component, fbxTransforms[index].GetComponent(propertyType), null);
						}
					}
					else if (objectName == gameObject.name && property.GetSetMethod() != null)//HACK!
					{
						property.SetValue(component, fbxToTurnIntoRider.GetComponent(propertyType), null);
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
		
		foreach (Component component in riderFbxComponents)
		{
			FieldInfo[] fields = component.GetType().GetFields();
			PropertyInfo[] properties = component.GetType().GetProperties();
			
			foreach (FieldInfo field in fields)
			{
				System.Type fieldType = field.FieldType;
				// This pass does the same remapping as the component pass, but for fields, array
				// elements and properties typed exactly as GameObject.
				if (fieldType == typeof(GameObject))
				{
					if ((field.GetValue(component) as GameObject) != null)
					{
						string objectName = (field.GetValue(component) as GameObject).name;
				
						int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
				
						if (index != -1)
						{
							field.SetValue(component, fbxTransforms[index].gameObject);
					
						}
						else if (objectName == gameObject.name)//HACK!
						{
							field.SetValue(component, fbxToTurnIntoRider.gameObject);
					
						}
					}
				}
				else if (fieldType.BaseType == typeof(System.Array))
				{
					System.Array array = (System.Array)field.GetValue(component);
					if (array != null && array.Length > 0)
					{
						System.Type elementType = fieldType.GetElementType();
				
						if (elementType == typeof(GameObject))
						{
							for (int i = 0; i < array.Length; i++)
							{
								if (array.GetValue(i) != null)
								{
									string objectName = (array.GetValue(i) as GameObject).name;
						
									int index = 
										RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
						
									if (index != -1)
									{
										array.SetValue(fbxTransforms[index].gameObject, i);
									}
								}
							}
					
							field.SetValue(component, array);
						}
					}
				}
			}
			
			foreach (PropertyInfo property in properties)
			{	
				System.Type propertyType = property.PropertyType;
				
				if (propertyType == typeof(GameObject) && property.GetValue(component,null) as GameObject != null)
				{
					string objectName = (property.GetValue(component,null) as GameObject).name;
				
					int index = RRStaticFunctions.FindIndexOfValueInArray(fbxNames, objectName);
			
					if (index != -1)
					{
						if (property.GetSetMethod() != null)
						{
							property.SetValue(component, fbxTransforms[index].gameObject, null);
						}
					}
					else if (objectName == gameObject.name && property.GetSetMethod() != null)//HACK!
					{
						property.SetValue(component, fbxToTurnIntoRider, null);
					}
				}
			}
		}
	}
	
	
	void CopyComponents(Component[] originalComponents, GameObject destination)
	{
		for (int i = 0; i < originalComponents.Length; i++)
		{
			// Transform is skipped because every GameObject already has one, and the template
			// script is skipped so the rider does not receive a RiderMakerScript.
			if (!(originalComponents[i] is RiderMakerScript) &&
				 originalComponents[i].GetType() != typeof(Transform))
			{
				System.Type type = originalComponents[i].GetType(); 
				
				Component copy = destination.AddComponent(type);
				
				FieldInfo[] fields = type.GetFields();
				foreach (FieldInfo field in fields)
				{
					// Public field values are copied as they are, so references still point at the
					// template's objects until the remapping passes run.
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
						
						// Every public settable property is copied, including Component.name and
						// Component.tag, which set the destination GameObject's name and tag.
						property.SetValue(copy, property.GetValue(originalComponents[i], null), null);
					}
				}
			}
		}
	}
}
