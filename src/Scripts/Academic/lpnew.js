// Session-wise lesson plan (lpnew.aspx). A subject's value is "subjectId~sessions~units~sectionId";
// with ?subid=<such a value>&sessionid=<n> (lblHead's name and title) a reviewer edits that session's plan.
var lpSubject = '', lpSession = '0';

function _onBodyLoad() {
    var head = document.getElementById('lblHead');
    if (head.getAttribute('name') != '') {
        $('#tblSelect').hide();
        lpSubject = head.getAttribute('name');
        lpSession = head.getAttribute('title');
        _showPlan();
    }
}

function _fillSessions() {
    var value = $('#ddlSubject').val();
    var select = document.getElementById('ddlSession');
    select.options.length = 0;
    select.options.add(new Option('-Select Session-', '0'));
    $('#divLP').html('');
    if (value != '0')
        for (var i = 1; i <= parseInt(value.split('~')[1]); i++) select.options.add(new Option('Session ' + i, i));
    ResizeIFrame();
}

function _onSessionChange() {
    lpSubject = $('#ddlSubject').val();
    lpSession = $('#ddlSession').val();
    if (lpSession == '0') { $('#divLP').html(''); ResizeIFrame(); return; }
    _showPlan();
}

function _showPlan() {
    var v = lpSubject.split('~');
    var res = Academics_lpnew.ShowSubjectSessionLessonPlan(v[0], lpSession, v[3]);
    if (res.error != null) { alert(res.error.Message); return; }
    $('#divLP').html(res.value);
    ResizeIFrame();
}

// The form's fields in the order of SaveLessonPlan's _arrParms (0-40); the attachments follow (41-43).
function lpFields() {
    var ids = ['txtIntro', 'txtKC_A', 'txtKC_B', 'txtKC_C', 'txtKC_D', 'txtKC_E', 'txtKC_F'];
    $.each(['BL', 'JL', 'IL'], function (i, lead) {
        for (var n = 1; n <= 2; n++) ids.push('txt' + lead + n + '_Sec1', 'txt' + lead + n + '_Sec2', 'txt' + lead + n + '_Sec3', 'txt' + lead + n + '_Pages');
    });
    ids.push('txtHomeWork');
    $.each('ABCDEFGHI'.split(''), function (i, c) { ids.push('txtCRQ_' + c); });
    return ids;
}

function OnSaveData() {
    var parms = $.map(lpFields(), function (id) { return $('#' + id).val(); });
    parms.push($('#divHO').text(), $('#divVA').text(), $('#divPPT').text());
    var v = lpSubject.split('~');
    var facultyId = document.getElementById('lblHead').getAttribute('name') == '' ? 0 : $('#hdnFacultyId').val();
    var res = Academics_lpnew.SaveLessonPlan(facultyId, v[0], lpSession, $('#txtChapter').val(), $('#txtPart').val(), parms, v[3]);
    if (res.error != null) alert(res.error.Message);
    else if (res.value != '') alert(res.value);
    else { alert('Lesson plan saved'); _showPlan(); }
}

// Attachments are uploaded to ~/TempCont as <type>_<subjectId>_<sessionId>_<file>; saving the plan moves them to ~/LessonPlan.
function OpenPhotoWindow(type, ext) {
    window.open('lpupload.aspx?type=' + type + '&name=' + type + '_' + ext, 'lpupload', 'width=450,height=150');
}

// Called by lpupload.aspx when a file is uploaded: adds the files uploaded for the field to its list.
function AttachDone(type, name) {
    var res = Academics_lpnew.getFiles(name);
    var div = $('#div' + type);
    var names = div.text() == '' ? [] : div.text().split(', ');
    $.each(res.value.split(', '), function (i, file) { if (file != '' && $.inArray(file, names) < 0) names.push(file); });
    div.text(names.join(', '));
}
