/*
 * Saves a GameObject as the components whose type has a registered ES2 handler: a count, then for
 * each component the handler's hash and the component's data. Read maps each hash back to a
 * handler, reuses an existing component of that type or adds one, and loads the data into it. The
 * one-argument Read creates a fresh GameObject first.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class ES2_GameObject : ES2Type
{
    public ES2_GameObject() : base(typeof(GameObject)) {  }

    public override void Write(object data, ES2Writer writer) 
    {
        GameObject go = (GameObject)data;
        Component[] components = go.GetComponents(typeof(Component));
        List<Component> es2Compontents = new List<Component>();

        // Only save components of a type ES2 supports 
        foreach(Component comp in components)
        {
            if(ES2TypeManager.GetES2Type(comp.GetType()) != null) 
                es2Compontents.Add(comp);   
        }

        writer.Write(es2Compontents.Count);
        foreach(Component component in es2Compontents)
        {
            ES2Type es2Type = ES2TypeManager.GetES2Type(component.GetType());
            // The hash goes before the data so Read can find the right handler before decoding.
            writer.Write(es2Type.hash);
            writer.Write(component);
        }
    }

	public override void Read(ES2Reader reader, object c) 
	{
		GameObject go = (GameObject)c;
        int count = reader.Read<int>();
		for(int i = 0; i < count; i++)
		{
            ES2Type es2Type = ES2TypeManager.GetES2Type(reader.Read<int>());
			// GetComponent returns the first match, so two saved components of one type both load
			// into the first one.
			Component component = go.GetComponent(es2Type.type);
			if(component == null)
				component = go.AddComponent(es2Type.type);
            reader.Read<object>(es2Type, component);	
        }
    }

    public override object Read(ES2Reader reader)
    {		
		GameObject go = new GameObject();
		Read(reader, go);
		return go;
    }
}
