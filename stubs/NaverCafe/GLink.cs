// Stand-in for the Naver Cafe (GLink) plugin: the cafe interfaces and the platform bridges, which print the call.
using UnityEngine;

public interface IGLink
{
    void executeHome();
    void executeArticlePostWithImage(int imageType, string title, string content, string filePath);
}

public interface IGLinkStatistics
{
    void sendNewUser(string gameUserId, string market);
    void sendPayUser(string gameUserId, double pay, string productCode, string currency, string market);
}

public class GLinkAndroid : IGLink
{
    public void executeHome() => EngineHost.Print("[NaverCafe] home");

    public void executeArticlePostWithImage(int imageType, string title, string content, string filePath)
    {
        EngineHost.Print("[NaverCafe] post (image type " + imageType + "): " + title + " / " + content + " / " + filePath);
    }
}

// The iOS bridge prints the same way.
public class GLinkiOS : GLinkAndroid
{
}
