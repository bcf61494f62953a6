// Stand-in for the Unity engine: Resources.Load from the Resources folder beside the program. A
// Sprite comes from PATH.png, named after the file; a GameObject from PATH.prefab, a plain text
// file with one object a line, indented under its parent: "NAME: ComponentType ComponentType".
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>
        /// The asset at that path, or null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(Folder, path);
            if (typeof(T) == typeof(Sprite) && File.Exists(file + ".png"))
                return new Sprite(Path.GetFileName(path)) as T;
            if (typeof(T) == typeof(GameObject) && File.Exists(file + ".prefab"))
                return LoadPrefab(File.ReadAllLines(file + ".prefab")) as T;
            return null;
        }

        /// <summary>
        /// Builds the prefab outside the scene; Instantiate puts copies of it in.
        /// </summary>
        static GameObject LoadPrefab(string[] lines)
        {
            GameObject root = null;
            GameObject[] parents = new GameObject[lines.Length + 1];
            foreach (string line in lines.Where(line => line.Trim() != ""))
            {
                int depth = line.Length - line.TrimStart().Length;
                string[] parts = line.Trim().Split(':');
                GameObject obj = new GameObject(parts[0], false);
                foreach (string typeName in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
                {
                    Component component = (Component)Activator.CreateInstance(FindComponentType(typeName));
                    component.gameObject = obj;
                    obj.components.Add(component);
                }
                if (root == null)
                    root = obj;
                else
                    obj.transform.parent = parents.Take(depth).Last(parent => parent != null).transform;
                Array.Clear(parents, depth, parents.Length - depth);
                parents[depth] = obj;
            }
            return root;
        }

        static Type FindComponentType(string name)
        {
            return typeof(Component).Assembly.GetTypes().First(type => type.Name == name && typeof(Component).IsAssignableFrom(type));
        }
    }
}
