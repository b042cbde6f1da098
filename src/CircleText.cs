/*
 * Bends UI text onto a circle by moving each four-vertex glyph quad as one block: the quad's x
 * offset becomes an angle, the quad is placed on the circle at that angle and tilted along it,
 * then shifted so text at x 0 keeps its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class CircleText : BaseMeshEffect
{
    public int radius = 100; //圆的半径  
    public float spaceCoff = 1.0f;//每一个单位弯曲度 
    public override void ModifyMesh(VertexHelper vh)
    {
        // A zero radius would divide by zero in the angle step.
        if (!IsActive() || radius == 0)
            return;

        UIVertex _vert = new UIVertex();//左上
        UIVertex _vert1 = new UIVertex();
        UIVertex _vert2 = new UIVertex();//右下
        UIVertex _vert3 = new UIVertex();


        // Reads the vertices as consecutive quads of four; any vertices after the last full quad
        // stay unchanged.
        for (int i = 0; i < vh.currentVertCount / 4; i++)
        {
            vh.PopulateUIVertex(ref _vert, i * 4);        //获得四边形网格用到的前两个三角形构成的正方形的四个点   
            vh.PopulateUIVertex(ref _vert1, i * 4 + 1);
            vh.PopulateUIVertex(ref _vert2, i * 4 + 2);
            vh.PopulateUIVertex(ref _vert3, i * 4 + 3);

            Vector3 _vertPos = Vector3.Lerp(_vert.position, _vert2.position, 0.5f);//取两点的中点坐标加入矩阵
            Matrix4x4 _matrix = Matrix4x4.TRS(_vertPos * -1, Quaternion.identity, Vector3.one);

            // Example: radius 100, spaceCoff 1 and centre x 50 give an angle of about 1.07 rad, a
            // position of about (47.9, 87.8) and a tilt of about −28.6 degrees.
            float _angle = Mathf.PI / 2 - _vertPos.x * spaceCoff / radius;    // 计算旋转的角度
            Vector3 _pos = new Vector3(Mathf.Cos(_angle), Mathf.Sin(_angle), 0) * radius;//根据公式：x=Mathf.Cos(_angle)*radius，y=Mathf.Sin(_angle)*radius计算所需x、y坐标
            Quaternion _quaternion = Quaternion.Euler(0, 0, _angle * 180 / Mathf.PI - 90);//根据公式：角度=弧度*180/PI求出需要旋转的角度再减去一个90度是使顶部与弦的切线方向平行
            Matrix4x4 _matrixQuaternion = Matrix4x4.TRS(Vector3.zero, _quaternion, Vector3.one);
            Matrix4x4 _tmpMatrix = Matrix4x4.TRS(_pos, Quaternion.identity, Vector3.one) * _matrixQuaternion * _matrix;

            _vert.position = _tmpMatrix.MultiplyPoint(_vert.position);  //通过TRS合成坐标将四边形的四个顶点进行变换   
            _vert1.position = _tmpMatrix.MultiplyPoint(_vert1.position);
            _vert2.position = _tmpMatrix.MultiplyPoint(_vert2.position);
            _vert3.position = _tmpMatrix.MultiplyPoint(_vert3.position);

            // A quad with centre x 0 lands at y = radius, so this step returns it to its own y;
            // quads farther out drop below it.
            _vert.position.y -= radius - _vertPos.y;  //四顶点偏移下移，形成圆弧形  
            _vert1.position.y -= radius - _vertPos.y;
            _vert2.position.y -= radius - _vertPos.y;
            _vert3.position.y -= radius - _vertPos.y;

            vh.SetUIVertex(_vert, i * 4);
            vh.SetUIVertex(_vert1, i * 4 + 1);
            vh.SetUIVertex(_vert2, i * 4 + 2);
            vh.SetUIVertex(_vert3, i * 4 + 3);

        }
    }
}
