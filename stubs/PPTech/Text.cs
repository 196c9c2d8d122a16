// Stand-in for the 2D framework's text: text meshes and labels with opacity, word wrap, editor text gizmos.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PPTextMesh : PPOpaqueBehaviour
{
    public TextMesh textMesh
    {
        get
        {
            TextMesh mesh = GetComponent<TextMesh>();
            return mesh ? mesh : gameObject.AddComponent<TextMesh>();
        }
    }

    public string text
    {
        get { return textMesh.text; }
        set { textMesh.text = value; }
    }

    public Color color
    {
        get { return textMesh.color; }
        set { textMesh.color = value; }
    }
}

public class PPTextLabel : PPOpaqueBehaviour
{
    public string text;
}

public static class TextGizmo
{
    public static void Draw(Vector3 position, string text)
    {
    }
}

namespace PPTech
{
    public static class PPText
    {
        // Greedy wrap at spaces; a word longer than width keeps a line of its own.
        public static string Wrap(string text, int width)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            List<string> lines = new List<string>();
            foreach (string paragraph in text.Split('\n'))
            {
                string line = null;
                foreach (string word in paragraph.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line == null)
                    {
                        line = word;
                    }
                    else if (line.Length + 1 + word.Length <= width)
                    {
                        line += " " + word;
                    }
                    else
                    {
                        lines.Add(line);
                        line = word;
                    }
                }

                lines.Add(line ?? string.Empty);
            }

            return string.Join("\n", lines);
        }
    }
}
