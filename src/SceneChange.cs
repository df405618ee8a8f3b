using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChange : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void ChangeScene(string SceneName)
    {
        if (SceneName == "Quit") {
            Application.Quit();
        }
        SceneManager.LoadScene(SceneName);
    }
}
