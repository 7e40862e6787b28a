/*
 * Reads text and face records from a stream of group-code/value lines and turns them into drawing
 * entities. Each reader keeps the fields in locals while the loop runs, and the loop stops when
 * ReadNextLine fails or the group code is 0. The collected values then go to PlaceText or
 * AddSurfaceTriangles. The Add helpers share one pattern for points, lines, circles and arcs. When
 * importBlocks is set, the entity gets fixed flags and a handle, has its colour remapped by
 * MapCodeByName, and is queued in entityList. Otherwise it is saved into the document, added to
 * the drawing, and may get topo points at its key locations.
 */
using MIRITIA.Core;
namespace Surveying {
public partial class CommandParser {
private void ReadTextEntity ( bool isMultiline ) {
bool parsed;
bool excluded = ResourceIds.GetInt(196699) != 0;
int layer = ResourceIds.GetInt(196703);
int alignment = ResourceIds.GetInt(196707);
short color = EntityLayer.DefaultColor;
short lineType = EntityLayer.DefaultLineWeight;
float lineTypeScale = ResourceIds.GetSingle(196711);
string pointName = "";
// Once stop is set, later lines are still read but ignored, so the loop still consumes the record
// up to its group code 0.
bool stop = ResourceIds.GetInt(196715) != 0;
string text = "";
double angle = ResourceIds.GetDouble(196719);
double height = ResourceIds.GetDouble(196727);
double widthFactor = ResourceIds.GetDouble(196735);
MIRITIA.Core.XYZPoint position;
position = default(MIRITIA.Core.XYZPoint);
position.Reset();
// The line whose group code is 0 is read here but not handled by this method.
while ( ReadNextLine() && groupCode != 0 ) {
if (! stop) {
double direction;
int code = groupCode;
if ( code <= ResourceIds.GetInt(196743) ) {
if ( code <= ResourceIds.GetInt(196747) ) {
// Codes are matched as offsets from a base value; offsets 1, 3, 4, 6 and 8 are read and dropped.
switch ( code - ResourceIds.GetInt(196751) ) {
case 0:
case 2: {
// Two offsets append rather than replace, so text split over several lines is joined in the order
// it arrives.
text += currentText;
}

break;
case 5: {
lineType = GetLayerIndex( currentText );
}

break;
case 7: {
layer = ResolvePointId( currentText );
pointName = currentText;
}

break;
case 9: {
position.X = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 10: {
if ( isMultiline ) {
angle = MIRITIA.Core.Common.StringToDouble(currentText);
// Outside the accepted range the value is not passed to Acos and the angle falls back to a fixed
// value.
if ( angle >= ResourceIds.GetDouble(196803) && angle <= ResourceIds.GetDouble(196811) ) {
angle = System.Math.Acos(angle);
}

else {
angle = ResourceIds.GetDouble(196819);
}
}

}

break;
case 1:
case 3:
case 4:
case 6:
case 8:
break;
default: {
switch ( code - ResourceIds.GetInt(196755) ) {
case 0: {
position.Y = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 1: {
if ( isMultiline ) {
direction = MIRITIA.Core.Common.StringToDouble(currentText);
if ( direction < ResourceIds.GetDouble(196827) ) {
// This mirrors the angle read so far, so the result depends on order: if this code comes before
// the Acos code, it acts on the initial angle, and the later code then overwrites it.
angle = ResourceIds.GetDouble(196835) - angle;
}

}

}

break;
}
}

break;
}
}

else if ( code == ResourceIds.GetInt(196759) ) {
// Without importAll, every Z gets the same fixed value whatever the file holds; IsValue below is
// set from a constant either way.
if ( importAll ) {
position.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

else {
position.Z.Value = ResourceIds.GetDouble(196791);
}

position.Z.IsValue = ResourceIds.GetInt(196799) != 0;
}

else {
switch ( code - ResourceIds.GetInt(196763) ) {
case 0: {
height = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 1:
case 2: {
// Only single-line text takes the width factor; multiline records read and ignore these codes.
if ( ! isMultiline ) {
widthFactor = MIRITIA.Core.Common.StringToDouble(currentText);
}

}

break;
}
}
}

else if ( code <= ResourceIds.GetInt(196767) ) {
if ( code == ResourceIds.GetInt(196771) ) {
// This also writes angle, so for multiline text whichever angle code comes last wins.
angle = MIRITIA.Core.Maths.DegreesToRadians(MIRITIA.Core.Common.StringToDouble(currentText));
}

else if ( code == ResourceIds.GetInt(196775) ) {
color = ParseShortCode( currentText );
}
}

else if ( code == ResourceIds.GetInt(196779) ) {
// Trimming makes padded values still match the excluded marker.
excluded = currentText.Trim() == StringTable.GetString2 ( 540 );
}

else if ( code == ResourceIds.GetInt(196783) ) {
if ( isMultiline ) {
alignment = MIRITIA.Core.Common.StringToInt(currentText);
}

}

else if ( code == ResourceIds.GetInt(196787) ) {
stop = ResourceIds.GetInt(196843) != 0;
}
}
}
// The text is placed only when all four tests pass: it is long enough, the layer is valid, the
// record isn't excluded and the height's magnitude exceeds the limit. Anything else is dropped
// without notice.
if ( text.Length > ResourceIds.GetInt(196847) && layer >= ResourceIds.GetInt(196851) && ! excluded ) {
if ( System.Math.Abs(height) > ResourceIds.GetDouble(196855) ) {
PlaceText( text, position, angle, height, widthFactor, layer, color, lineType, lineTypeScale, alignment, pointName );
}
}
}
private void ReadFaceEntity ( bool forceImport ) {
// Without forceImport, faces are read only when the licence feature check passes; otherwise their
// lines stay unread here.
if ( forceImport || LicenseManager.IsFeatureFour ( ) ) {
bool parsed;
bool excluded = ResourceIds.GetInt(196863) != 0;
int layer = ResourceIds.GetInt(196867);
short color = EntityLayer.DefaultColor;
short lineType = EntityLayer.DefaultLineWeight;
float lineTypeScale = ResourceIds.GetSingle(196871);
MIRITIA.Core.XYZPoint first;
first = default(MIRITIA.Core.XYZPoint);
MIRITIA.Core.XYZPoint second;
second = default(MIRITIA.Core.XYZPoint);
MIRITIA.Core.XYZPoint third;
third = default(MIRITIA.Core.XYZPoint);
MIRITIA.Core.XYZPoint fourth;
fourth = default(MIRITIA.Core.XYZPoint);
while ( ReadNextLine() && groupCode != 0 ) {
int code = groupCode;
if ( code <= ResourceIds.GetInt(196875) ) {
// Offsets 4–7 set X and offsets 14–17 set Y of the four corners in order. Offsets 1, 3 and 8–13
// are skipped, and other codes fall to the Z switch.
switch ( code - ResourceIds.GetInt(196879) ) {
case 0: {
lineType = GetLayerIndex( currentText );
}

break;
case 2: {
layer = ResolvePointId( currentText );
}

break;
case 4: {
first.X = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 5: {
second.X = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 6: {
third.X = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 7: {
fourth.X = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 14: {
first.Y = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 15: {
second.Y = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 16: {
third.Y = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 17: {
fourth.Y = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

break;
case 1:
case 3:
case 8:
case 9:
case 10:
case 11:
case 12:
case 13:
break;
default: {
switch ( code - ResourceIds.GetInt(196883) ) {
case 0: {
if ( importAll ) {
first.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

else {
first.Z.Value = ResourceIds.GetDouble(196899);
}

first.Z.IsValue = ResourceIds.GetInt(196907) != 0;
}

break;
case 1: {
if ( importAll ) {
second.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

else {
second.Z.Value = ResourceIds.GetDouble(196911);
}

second.Z.IsValue = ResourceIds.GetInt(196919) != 0;
}

break;
case 2: {
if ( importAll ) {
third.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

else {
third.Z.Value = ResourceIds.GetDouble(196923);
}

third.Z.IsValue = ResourceIds.GetInt(196931) != 0;
}

break;
case 3: {
if ( importAll ) {
fourth.Z.Value = MIRITIA.Core.Maths.StringToDistance(currentText, 
              units, out parsed);
}

else {
fourth.Z.Value = ResourceIds.GetDouble(196935);
}

fourth.Z.IsValue = ResourceIds.GetInt(196943) != 0;
}

break;
}
}

break;
}
}

else if ( code == ResourceIds.GetInt(196887) ) {
// The scale is parsed as double and narrowed to float.
lineTypeScale = (float) MIRITIA.Core.Common.StringToDouble(currentText);
}

else if ( code == ResourceIds.GetInt(196891) ) {
color = ParseShortCode( currentText );
}

else if ( code == ResourceIds.GetInt(196895) ) {
excluded = currentText.Trim() == StringTable.GetString2 ( 540 );
}
}
// Corners never given in the record keep their default values when they are passed on.
if ( layer >= ResourceIds.GetInt(196947) && ! excluded ) {
AddSurfaceTriangles( forceImport, first, second, third, fourth, layer, color, lineType, lineTypeScale );
}
}
}
private void AddPoint ( MIRITIA.Core.XYZPoint location, int layer, short color, short lineType, float lineTypeScale, string codeName ) {
PointEntity c = new PointEntity();
c.LayerIndex = layer;
c.ColorIndex = color;
c.LineTypeIndex = lineType;
c.LineTypeScale2 = lineTypeScale;
c.Location = location;
if ( importBlocks ) {
// Queued entities get constant flags and a handle and are not saved here; only the direct path
// below calls Save.
c.DataFlags = (uint) ResourceIds.GetInt(196951);
c.Handle = ResourceIds.GetInt(196955);
// The remap takes the colour just assigned as its input, so the assignment must come first.
c.ColorIndex = MapCodeByName( c.ColorIndex, codeName );
entityList.Add(c);
}

else {
c.Save( document.Document );
document.Drawing.Entities.Add(c);
}

}
private void AddLine ( MIRITIA.Core.XYZPoint start, MIRITIA.Core.XYZPoint end, int layer, short color, short lineType, float lineTypeScale, string codeName ) {
CadLine c = new CadLine();
c.LayerIndex = layer;
c.ColorIndex = color;
c.LineTypeIndex = lineType;
c.LineTypeScale2 = lineTypeScale;
c.Start = start;
c.End = end;
if ( importBlocks ) {
c.DataFlags = (uint) ResourceIds.GetInt(196959);
c.Handle = ResourceIds.GetInt(196963);
c.ColorIndex = MapCodeByName( c.ColorIndex, codeName );
entityList.Add(c);
}

else {
c.Save( document.Document );
document.Drawing.Entities.Add(c);
// Auxiliary topo points are added only on the direct path, one at each end of the line.
if ( ExportAuxiliaryLines ) {
AddTopoPoint( start, layer, color, lineType, lineTypeScale );
AddTopoPoint( end, layer, color, lineType, lineTypeScale );
}

}

}
private void AddCircle ( MIRITIA.Core.XYZPoint center, double radius, int layer, short color, short lineType, float lineTypeScale, string codeName ) {
// A radius at or below the limit creates nothing, not even the topo point.
if ( radius > ResourceIds.GetDouble(196967) ) {
CircleEntity c = new CircleEntity();
c.Center = center;
c.Radius = radius;
c.LayerIndex = layer;
c.ColorIndex = color;
c.LineTypeIndex = lineType;
c.LineTypeScale2 = lineTypeScale;
if ( importBlocks ) {
c.DataFlags = (uint) ResourceIds.GetInt(196975);
c.Handle = ResourceIds.GetInt(196979);
c.ColorIndex = MapCodeByName( c.ColorIndex, codeName );
entityList.Add(c);
}

else {
c.Save( document.Document );
document.Drawing.Entities.Add(c);
if ( ExportAuxiliaryLines ) {
AddTopoPoint( center, layer, color, lineType, lineTypeScale );
}

}

}
}
private void AddArc ( MIRITIA.Core.XYZPoint center, double radius, double startAngle, double endAngle, bool clockwise, int layer, short color, short lineType, float lineTypeScale, string codeName ) {
if ( radius > ResourceIds.GetDouble(196983) ) {
CadArc c = new CadArc();
c.LayerIndex = layer;
c.ColorIndex = color;
c.LineTypeIndex = lineType;
c.LineTypeScale2 = lineTypeScale;
c.Center = center;
c.Radius = radius;
c.StartAngle = startAngle;
c.EndAngle = endAngle;
c.Clockwise = clockwise;
if ( importBlocks ) {
c.DataFlags = (uint) ResourceIds.GetInt(196991);
c.Handle = ResourceIds.GetInt(196995);
c.ColorIndex = MapCodeByName( c.ColorIndex, codeName );
entityList.Add(c);
}

else {
c.Save( document.Document );
document.Drawing.Entities.Add(c);
if ( ExportAuxiliaryLines ) {
AddTopoPoint( center, layer, color, lineType, lineTypeScale );
MIRITIA.Core.XYZPoint startPoint, endPoint;
// The arc's end points are computed from the centre, radius and angles, so the topo points lie on
// the arc itself and not at its centre only.
MIRITIA.Core.Maths.CalcArcExtremePoints(center, 
              radius, startAngle, 
              endAngle, out startPoint, out endPoint);
AddTopoPoint( startPoint, layer, color, lineType, lineTypeScale );
AddTopoPoint( endPoint, layer, color, lineType, lineTypeScale );
}

}

}
}
}
}
