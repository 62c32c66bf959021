/*
 * Keeps the live bullets, ticks each of them once per call, and then removes and destroys the
 * model of every bullet that has flagged itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletList
{
    private List<Bullet> m_bulletList = new List<Bullet>();

    public BulletList()
    {
    }

    public void addBullet(Bullet bullet)
    {
        m_bulletList.Add(bullet);
    }

    public void tick()
    {
        foreach (Bullet bullet in m_bulletList)
        {
            bullet.tick();
        }

        // Walks the list backwards so that RemoveAt does not shift entries still to be checked.
        for (int i = m_bulletList.Count - 1; i >= 0; i--)
        {
            if (m_bulletList[i].isDestroy())
            {
                Bullet value = m_bulletList[i];
                m_bulletList.RemoveAt(i);
                Object.Destroy(value.m_model);
            }
        }
    }
}
